/*
 * Builds the same history record from an online row that carries one reading per measurement, so
 * it needs far fewer columns. The keys and the shared column cursor work as in the grab map.
 * Repetition count, rejects, position, sample type, algorithm and linearity coefficient are set to
 * fixed values rather than read. A row needs 16 columns: 0 to 15.
 */
using CsvHelper;
using CsvHelper.Configuration;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Import.M500.Converters;
using SelvaRa.Objects.Parsing;
using System;
using System.Collections.Generic;


namespace SelvaRa.Services.Parsing
{
    public class M500OnlineMap : ClassMap<M500DataHistoryRecord>
    {
        /// <summary>
        /// Same cursor helper as the grab map: a count of 0 returns an empty list and leaves
        /// currIndex unchanged.
        /// </summary>
        static List<string> addFields(int count, IReaderRow row, ref int currIndex)
        {
            var fields = new List<string>();
            for (var i = 0; i < count; i++)
                fields.Add(row.GetField(currIndex++));

            return fields;
        }

        public M500OnlineMap()
        {
            var tc = new M500DateOffsetConverter();
            Map(m => m.ResultKey).Convert(arg => arg.Row.GetField(0));
            Map(m => m.MethodKey).Convert(arg => arg.Row.GetField(1));

            Map(m => m.Vial).Convert(arg =>
            {
                var row = arg.Row;
                var currIndex = 2;
                var v = new M500VialRecord();
                // The converter is called directly, and the as cast turns any result that is not a
                // DateTimeOffset into null.
                v.StartedDate = tc.ConvertFromString(row.GetField(currIndex++), row, null) as DateTimeOffset?;
                // With a single repetition and no rep-time column, the start date doubles as the
                // only rep time.
                v.RepTimes.Add(v.StartedDate);
                var method = (M500MethodModeType)ParseUtil.ToIntOrThrow(row.GetField(currIndex++));
                v.VialModeTypeId = (int)M500EnumMappings.ToVialModeType(method);
                v.SampleName = row.GetField(currIndex++);
                v.Reps = 1;
                v.Rejects = 0;
                // The zero-count reads consume nothing, so each call takes one column: TOC is
                // column 5, and so on up to Cond_Standard at column 11.
                v.Fill(M500FieldType.TOC, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                v.Fill(M500FieldType.IC, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                v.Fill(M500FieldType.TC, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                v.Fill(M500FieldType.RCond, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                v.Fill(M500FieldType.Temp, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                v.Fill(M500FieldType.TCond, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                v.Fill(M500FieldType.Cond_Standard, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                // These fixed assignments do not move the cursor, so ReferenceTemp is column 12
                // and the hex field is column 13.
                v.VialPosition = 0;
                v.SampleTypeId = 1;
                v.CondAlgorithmId = 4;
                v.ReferenceTemp = ParseUtil.ToM500DecimalOrThrow(row.GetField(currIndex++));
                v.LinearityCoefficient = 0;
                v.PharmaActive = (ushort)ParseUtil.FromHexToIntOrThrow(row.GetField(currIndex++));
                // These two blocks read columns 14 and 15.
                v.Fill(M500FieldType.Percent_Diff, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));
                v.Fill(M500FieldType.Linearity_Standard, addFields(1, row, ref currIndex), addFields(0, row, ref currIndex));

                return v;
            });
        }
    }
}
