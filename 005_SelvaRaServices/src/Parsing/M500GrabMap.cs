/*
 * Turns one grab-sample CSV row into a history record by position, not by header. Columns 0 and 1
 * give the two keys. A converter then builds the vial record from column 2 onward, moving one
 * shared column cursor. The helper reads a run of columns and advances that cursor, so the order
 * of the statements fixes the column layout the file must have. With the header fields, six
 * measurement blocks and two trailing blocks, a row needs at least 211 columns.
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
    public class M500GrabMap : ClassMap<M500DataHistoryRecord>
    {
        /// <summary>
        /// Returns count consecutive fields starting at currIndex and leaves currIndex just past
        /// the last one read, so the next read continues from there.
        /// </summary>
        static List<string> addFields(int count, IReaderRow row, ref int currIndex)
        {
            var fields = new List<string>();
            for (var i = 0; i < count; i++)
                fields.Add(row.GetField(currIndex++));

            return fields;
        }

        public M500GrabMap()
        {
            var tc = new M500DateOffsetConverter();
            Map(m => m.ResultKey).Convert(arg => arg.Row.GetField(0));
            Map(m => m.MethodKey).Convert(arg => arg.Row.GetField(1));

            Map(m => m.Vial).Convert(arg =>
            {
                var row = arg.Row;
                // Columns 0 and 1 are taken by the keys, so the vial data starts at column 2.
                var currIndex = 2;
                var v = new M500VialRecord();
                v.StartedDate = row.GetField<DateTimeOffset?>(currIndex++, tc);
                var method = (M500MethodModeType)ParseUtil.ToIntOrThrow(row.GetField(currIndex++));
                v.VialModeTypeId = (int)M500EnumMappings.ToVialModeType(method);
                v.SampleName = row.GetField(currIndex++);
                v.Reps = ParseUtil.ToShortOrThrow(row.GetField(currIndex++));
                v.Rejects = ParseUtil.ToShortOrThrow(row.GetField(currIndex++));

                // The five header fields use columns 2 to 6, so the twenty rep times come from
                // columns 7 to 26.
                v.Fill(M500FieldType.RepTime, addFields(20, row, ref currIndex), null);
                // C# evaluates arguments left to right, so the twenty values are read before the
                // three extra fields. Swapping the two arguments would swap their columns.
                v.Fill(M500FieldType.TOC, addFields(20, row, ref currIndex), addFields(3, row, ref currIndex));
                v.Fill(M500FieldType.IC, addFields(20, row, ref currIndex), addFields(3, row, ref currIndex));
                v.Fill(M500FieldType.TC, addFields(20, row, ref currIndex), addFields(3, row, ref currIndex));
                v.Fill(M500FieldType.RCond, addFields(20, row, ref currIndex), addFields(3, row, ref currIndex));
                v.Fill(M500FieldType.Temp, addFields(20, row, ref currIndex), addFields(3, row, ref currIndex));
                v.Fill(M500FieldType.TCond, addFields(20, row, ref currIndex), addFields(3, row, ref currIndex));
                // The six 23-column blocks span columns 27 to 164 (27 + 6 × 23 − 1), so the vial
                // position is column 165.
                v.VialPosition = ParseUtil.ToIntOrThrow(row.GetField(currIndex++));
                var normStype = (M500SampleType)ParseUtil.ToIntOrThrow(row.GetField(currIndex++));
                v.SampleTypeId = (int)M500EnumMappings.ToSampleType(normStype, false);
                var algo = (M500CondAlgorithm)ParseUtil.ToIntOrThrow(row.GetField(currIndex++));
                v.CondAlgorithmId = (int)M500EnumMappings.ToVialCondAlgorithm(algo);
                v.ReferenceTemp = ParseUtil.ToM500DecimalOrThrow(row.GetField(currIndex++));
                v.LinearityCoefficient = ParseUtil.ToM500DecimalOrThrow(row.GetField(currIndex++));
                // This field is hex text rather than decimal and is narrowed to ushort after
                // parsing.
                v.PharmaActive = (ushort)ParseUtil.FromHexToIntOrThrow(row.GetField(currIndex++));
                // The fields from position to the hex field fill columns 165 to 170, so these two
                // blocks read columns 171 to 190 and 191 to 210.
                v.Fill(M500FieldType.Percent_Diff, addFields(20, row, ref currIndex), null);
                v.Fill(M500FieldType.Linearity_Standard, addFields(20, row, ref currIndex), null);

                return v;
            });
        }
    }
}
