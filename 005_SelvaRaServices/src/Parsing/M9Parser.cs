/*
 * Turns the tab-separated text rows of an instrument export into an M9ProtocolRecord, and
 * separately splits an archive export into named tables. ParseProtocol reads protocol fields from
 * the first row and one vial record per line of the vial table. ParseVialRecords then pairs each
 * TOC or conductivity table with a vial by position, and FillData reads the repetition rows.
 * FillStats pulls out the Average/SD/RSD and labelled result lines, and FillSummary keeps the
 * trailing free-text lines. The vials' summary lines are finally flattened into key/value pairs by
 * FormatSummary. ParseArchive uses none of this; it walks fixed-layout table blocks into a
 * dictionary keyed by table name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SelvaRa.Library.Data.Format;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M9;

namespace SelvaRa.Services.Parsing
{
    public static class M9Parser
    {
        #region Patterns
        /// <summary>
        /// Anchored at line start, so only a line beginning with the vial table's column titles
        /// matches; the ".*" gaps let extra columns sit between and after the fixed titles.
        /// </summary>
        private const string VialHeaderPattern = @"^\s*Vial\s+Name\s+Concentration\s+Number\s+of\s+Reps\s+Number\s+of\s+Rejs\s+Acid\s+Flow\s+Rate.*Oxidizer\s+Flow\s+Rate.*ICR\s+UV\s+Lamp\s+Acidified";
        /// <summary>
        /// This and the conductivity pattern mark where each per-vial data table starts; FillData
        /// also uses them to tell where the previous table ends.
        /// </summary>
        private const string TocPattern = @"^\s*Vial\s+Name\s+Rep\s+Number\s+TOC\s+IC\s+TC";
        private const string CondPattern = @"^\s*Vial\s+Name\s+Rep\s+Number\s+rCond\s+Temp\s+tCond";
        /// <summary>
        /// Captures the three value columns after "Average". Each capture is an optional sign,
        /// digits, an optional decimal point and trailing lowercase letters, so a capture can be
        /// empty. Only the first capture may start with "&lt;". For example, "Average  &lt;0.5ppb
        /// 12.1  7" captures "&lt;0.5ppb", "12.1" and "7".
        /// </summary>
        private const string AvgPattern = @"^\s*Average\s+(<?\-?[0-9]*\.?[0-9]*[a-z]*)\s+(\-?[0-9]*\.?[0-9]*[a-z]*)\s+(\-?[0-9]*\.?[0-9]*[a-z]*)";
        private const string SdPattern = @"^\s*SD\s+(\-?[0-9]*\.?[0-9]*[a-z]*)\s+(\-?[0-9]*\.?[0-9]*[a-z]*)\s+(\-?[0-9]*\.?[0-9]*[a-z]*)";
        private const string RsdPattern = @"^\s*RSD\s+(\-?[0-9]*\.?[0-9]*[a-z]*)\s+(\-?[0-9]*\.?[0-9]*[a-z]*)\s+(\-?[0-9]*\.?[0-9]*[a-z]*)";
        /// <summary>
        /// Captures everything after the label, so the whole remainder of the line is what gets
        /// converted to a decimal.
        /// </summary>
        private const string ExpPattern = @"^\s*Expected\s+(.*)";
        private const string PercDiffPattern = @"^\s*\%\s*Diff\s+(.*)";
        private const string AdjPattern = @"^\s*Adjusted\s+(.*)";
        /// <summary>
        /// Matching is case-sensitive, so only "Failed" or "Passed" exactly as written set the pass
        /// flag.
        /// </summary>
        private const string ResultPattern = @"^\s*Result\s+\b(Failed|Passed)";
        #endregion

        /// <summary>
        /// Chooses which column layout FillData and FillStats apply to a table.
        /// </summary>
        private enum M9DataType
        {
            Toc,
            Cond,
        }

        #region Helper Methods
        /// <summary>
        /// Uppercases the name and looks for substrings in a fixed order: KCl, HCl, NaCl, UPW,
        /// Linear. The first hit wins, so "Linear KCl" gives KCl, and a name with none of them
        /// gives Unknown. The name must not be null.
        /// </summary>
        private static VialCondAlgorithm MapCondAlgorithmNameToEnum(string caName)
        {
            var retVal = VialCondAlgorithm.Unknown;
            var name = caName.ToUpper();

            if (name.Contains("KCL"))
            {
                retVal = VialCondAlgorithm.KCl;
            }
            else if (name.Contains("HCL"))
            {
                retVal = VialCondAlgorithm.HCl;
            }
            else if (name.Contains("NACL"))
            {
                retVal = VialCondAlgorithm.NaCl;
            }
            else if (name.Contains("UPW"))
            {
                retVal = VialCondAlgorithm.UPW;
            }
            else if (name.Contains("LINEAR"))
            {
                retVal = VialCondAlgorithm.Linear;
            }

            return retVal;
        }
        #endregion

        #region Parse Logic
        /// <summary>
        /// rows[0] must exist. If its tab-split has fewer than six fields, the method returns null
        /// and reads nothing else. The fields are used in order as name, ETA, turbo flag, then the
        /// started, completed and stopped timestamps.
        /// </summary>
        public static M9ProtocolRecord ParseProtocol(List<string> rows, ProtocolType protocolTypeId, TimeZoneInfo timeZone, CultureInfo cultureInfo)
        {
            var protocolRecord = new M9ProtocolRecord();

            var headers = rows[0].Split('\t');

            if (headers.Length <= 5)
                return null;

            protocolRecord.Name = headers[0];
            protocolRecord.ProtocolTypeId = protocolTypeId;
            // An ETA that TimeSpan.TryParse rejects is stored as null rather than raising an
            // error.
            protocolRecord.ETA = TimeSpan.TryParse(headers[1], out TimeSpan eta) ? eta : (TimeSpan?)null;
            protocolRecord.IsTurbo = headers[2].ToBool(cultureInfo);
            // The three timestamps are parsed with the given culture, then rebuilt against the
            // supplied time zone through UtcParser.
            protocolRecord.StartedDate = UtcParser.RebuildTimestampWithOffset(headers[3].ToNullableUtcDateOffset(cultureInfo), timeZone);
            protocolRecord.CompletedDate = UtcParser.RebuildTimestampWithOffset(headers[4].ToNullableUtcDateOffset(cultureInfo), timeZone);
            protocolRecord.StoppedDate = UtcParser.RebuildTimestampWithOffset(headers[5].ToNullableUtcDateOffset(cultureInfo), timeZone);

            // Takes the lines after the vial header up to the first blank line. If no header line
            // exists, SkipWhile consumes every row and no vials are created.
            var results = rows
                .SkipWhile(x => !Regex.IsMatch(x, VialHeaderPattern))
                .Skip(1)
                .TakeWhile(x => !string.IsNullOrWhiteSpace(x))
                .ToList();

            foreach (var line in results)
            {
                headers = line.Split('\t');

                VialCondAlgorithm condAlgorithmEnum = VialCondAlgorithm.Unknown;
                decimal? linearCoefficient = null;

                // The conductivity algorithm and linear coefficient are read from columns 9 and 10
                // only when a line has at least eleven columns. Shorter lines keep Unknown and
                // null.
                if (headers.Count() > 10)
                {
                    condAlgorithmEnum = MapCondAlgorithmNameToEnum(headers[9]);
                    linearCoefficient = headers[10].ToNullableDecimal();
                }

                // Each vial line needs at least nine columns, because indices 0 to 8 are read
                // directly. The reference temperature is always set to 25.
                protocolRecord.VialRecords.Add(new M9VialRecord()
                {
                    SampleTypeId = MapSampleType(protocolTypeId, headers[0]),
                    SampleName = headers[0],
                    Concentration = headers[1],
                    RepetitionCount = headers[2].ToNullableInt(),
                    RejectionCount = headers[3].ToNullableInt(),
                    AcidFlowRate = headers[4].ToNullableDecimal(),
                    OxidizerFlowRate = headers[5].ToNullableDecimal(),
                    ICR = headers[6].ToBool(),
                    UVLamp = headers[7].ToBool(),
                    Acidified = headers[8].ToBool(),
                    CondAlgorithmEnum = condAlgorithmEnum,
                    LinearCoefficient = linearCoefficient,
                    RefTemperature = 25M,
                });
            }

            // With vials present, the per-vial tables are parsed, and each vial's summary lines
            // are appended to SummaryData in vial order. With no vials, a single block of lines
            // near the top is treated as the summary instead.
            if (protocolRecord.VialRecords.Count > 0)
            {
                ParseVialRecords(rows, protocolRecord.VialRecords);

                foreach (var vial in protocolRecord.VialRecords)
                {
                    foreach (var summaryRecord in vial.SummaryRecords)
                    {
                        protocolRecord.SummaryData.Add(FormatSummary(summaryRecord));
                    }
                }
            }
            else
            {
                // Skips the header row and any blank rows after it, then keeps lines up to the
                // next blank. For example, [header, "", "A\tB", "C", "", "D"] gives "A\tB" and
                // "C".
                results = rows
                    .Skip(1)
                    .SkipWhile(x => string.IsNullOrWhiteSpace(x))
                    .TakeWhile(x => !string.IsNullOrWhiteSpace(x))
                    .ToList();

                foreach (var result in results)
                {
                    protocolRecord.SummaryData.Add(FormatSummary(result));
                }
            }

            return protocolRecord;
        }


        /// <summary>
        /// Pairing is purely positional: the i-th TOC or conductivity table header found in the
        /// rows is assigned to the i-th vial. The tables must therefore appear in the same order as
        /// the vial lines.
        /// </summary>
        private static void ParseVialRecords(List<string> rows, List<M9VialRecord> vialRecords)
        {
            
            bool isOnline = false;

            var row = rows.FirstOrDefault();

            if (row != null)
            {
                // Only the first row is checked. If it contains "Acid TOC Offset", the name check
                // below is switched off.
                isOnline = row.Contains("Acid TOC Offset");
            }

            var indexStarts = new List<int>();

            var patterns = new List<string>() { TocPattern, CondPattern };

            for (int i = 0; i < rows.Count; i++)
            {
                if (patterns.Any(x => Regex.IsMatch(rows[i], x)))
                {
                    indexStarts.Add(i);
                }
            }

            for (int i = 0; i < indexStarts.Count; i++)
            {
                var rowIndex = indexStarts[i];

                // The row right after a table header is the first repetition row; its first column
                // carries the vial name.
                var headers = rows[rowIndex + 1].Split('\t');

                var currVial = vialRecords.ElementAtOrDefault(i);

                // Names are compared after trimming both sides. The comparison is case-sensitive,
                // and a mismatch aborts the whole parse with an exception.
                if (currVial.SampleName.Trim() != headers[0].Trim() && !isOnline)
                {
                    throw new Exception("Name mismatch when parsing M9 Data File. Name: " + currVial.SampleName + " does not match " + headers[0]);
                }

                if (Regex.IsMatch(rows[rowIndex], TocPattern))
                {
                    FillData(currVial, headers, rows, rowIndex, M9DataType.Toc);
                }
                else if (Regex.IsMatch(rows[rowIndex], CondPattern))
                {
                    FillData(currVial, headers, rows, rowIndex, M9DataType.Cond);
                }
            }
        }

        /// <summary>
        /// The header parameter holds the first repetition row, already split, and becomes the
        /// vial's first sample record. The remaining rows of the table are read from rows, starting
        /// two lines after index.
        /// </summary>
        private static void FillData(M9VialRecord vialRecord, string[] header, List<string> rows, int index, M9DataType dataType)
        {
            if (dataType == M9DataType.Toc)
            {
                vialRecord.SampleRecords.Add(new M9SampleRecord()
                {
                    RepNum = header[1].ToNullableInt(),
                    TOC = header[2],
                    IC = header[3].ToNullableDecimal(),
                    TC = header[4].ToNullableDecimal(),
                });
            }
            else
            {
                vialRecord.SampleRecords.Add(new M9SampleRecord()
                {
                    RepNum = header[1].ToNullableInt(),
                    RCond = header[2],
                    Temp = header[3].ToNullableDecimal(),
                    TCond = header[4],
                });
            }

            // Runs from the second repetition row up to the next table header or the end of the
            // file. It therefore holds the remaining repetition rows, the statistics lines and the
            // trailing summary lines together.
            var dataRows = rows
                .Skip(index + 2)
                .TakeWhile(x => !Regex.IsMatch(x, TocPattern) && !Regex.IsMatch(x, CondPattern))
                .ToList();

            // Repetition rows are those before the Average line. Each one must have at least two
            // columns, and column 1 is converted with ToInt.
            var numberOfDataRows = dataRows
                .TakeWhile(x => !Regex.IsMatch(x, AvgPattern));

            foreach (var line in numberOfDataRows)
            {
                var fields = line.Split('\t');

                var rec = new M9SampleRecord()
                {
                    RepNum = fields[1].ToInt()
                };

                if (dataType == M9DataType.Toc)
                {
                    rec.FillTOC(fields);
                }
                else
                {
                    rec.FillCond(fields);
                }

                vialRecord.SampleRecords.Add(rec);
            }

            // FillStats and FillSummary both scan the same dataRows, each picking out different
            // lines.
            FillStats(vialRecord, dataRows, dataType);

            FillSummary(vialRecord, dataRows);
        }

        /// <summary>
        /// Uses only the first line matching each label. The stats list is built in a fixed order:
        /// three Average values, three SD values, then three RSD values, up to nine in all. A
        /// missing line adds nothing, so later values move up; for example, with no SD line the RSD
        /// values sit at positions 3 to 5.
        /// </summary>
        private static void FillStats(M9VialRecord vialRecord, List<string> dataRows, M9DataType dataType)
        {
            var avgRecord = dataRows
               .Where(x => Regex.IsMatch(x, AvgPattern))
               .Select(y => Regex.Match(y, AvgPattern))
               .FirstOrDefault();

            var sdRecord = dataRows
                .Where(x => Regex.IsMatch(x, SdPattern))
                .Select(y => Regex.Match(y, SdPattern))
                .FirstOrDefault();

            var rsdRecord = dataRows
                .Where(x => Regex.IsMatch(x, RsdPattern))
                .Select(y => Regex.Match(y, RsdPattern))
                .FirstOrDefault();

            var expRecord = dataRows
                .Where(x => Regex.IsMatch(x, ExpPattern))
                .Select(y => Regex.Match(y, ExpPattern))
                .FirstOrDefault();

            var percDiffRecord = dataRows
                .Where(x => Regex.IsMatch(x, PercDiffPattern))
                .Select(y => Regex.Match(y, PercDiffPattern))
                .FirstOrDefault();

            var adjRecord = dataRows
                .Where(x => Regex.IsMatch(x, AdjPattern))
                .Select(y => Regex.Match(y, AdjPattern))
                .FirstOrDefault();

            var resultRecord = dataRows
                .Where(x => Regex.IsMatch(x, ResultPattern))
                .Select(y => Regex.Match(y, ResultPattern))
                .FirstOrDefault();

            var stats = new List<decimal?>();

            // Group 0 is the whole match and is skipped. Any average value containing "<" is
            // stored as -1 rather than being parsed.
            stats.AddRange(avgRecord?
                .Groups?
                .Cast<System.Text.RegularExpressions.Group>()
                .Skip(1)
                .Select(x => x.Value?.Contains("<") ?? false ? -1 : x.Value.ToNullableDecimal()) ?? Enumerable.Empty<decimal?>());

            stats.AddRange(sdRecord?
                .Groups?
                .Cast<System.Text.RegularExpressions.Group>()
                .Skip(1)
                .Select(x => x.Value.ToNullableDecimal()) ?? Enumerable.Empty<decimal?>());

            stats.AddRange(rsdRecord?
                .Groups?
                .Cast<System.Text.RegularExpressions.Group>()
                .Skip(1)
                .Select(x => x.Value.ToNullableDecimal()) ?? Enumerable.Empty<decimal?>());

            if (dataType == M9DataType.Toc)
            {
                vialRecord.FillTOCStats(stats);
            }
            else
            {
                vialRecord.FillCondStats(stats);
            }

            // The Expected, %Diff, Adjusted and Result fields are only assigned when their line
            // exists. Otherwise the vial keeps whatever value it already had.
            if (expRecord != null && expRecord.Success && expRecord.Groups.Count == 2)
            {
                vialRecord.Expected = expRecord.Groups[1].Value.ToNullableDecimal();
            }

            if (percDiffRecord != null && percDiffRecord.Success && percDiffRecord.Groups.Count == 2)
            {
                vialRecord.PercDiff = percDiffRecord.Groups[1].Value.ToNullableDecimal();
            }

            if (adjRecord != null && adjRecord.Success && adjRecord.Groups.Count == 2)
            {
                vialRecord.Adjusted = adjRecord.Groups[1].Value.ToNullableDecimal();
            }

            if (resultRecord != null && resultRecord.Success && resultRecord.Groups.Count == 2)
            {
                // "Passed" gives true and "Failed" gives false.
                vialRecord.Passed = resultRecord.Groups[1].Value.ToLower() == "passed";
            }
        }

        /// <summary>
        /// Skips rows up to the first blank line and keeps every non-blank row after it. For
        /// example, ["3\t1.2", "Average 1 2 3", "", "Limit\t5", " "] keeps only "Limit\t5". With no
        /// blank line, nothing is added.
        /// </summary>
        private static void FillSummary(M9VialRecord vialRecord, List<string> dataRows)
        {
            var summaryData = dataRows
                .SkipWhile(x => !string.IsNullOrWhiteSpace(x))
                .Where(x => !string.IsNullOrWhiteSpace(x));

            foreach (var row in summaryData)
            {
                vialRecord.SummaryRecords.Add(row);
            }
        }

        /// <summary>
        /// Strips leading and trailing tabs, then splits on tabs. One field becomes a key with an
        /// empty value, and two fields become key and value. With more fields, all but the last are
        /// joined with spaces as the key, and the last is the value. For example,
        /// "Total\tOrganic\tCarbon\t3.2" becomes ("Total Organic Carbon", "3.2").
        /// </summary>
        private static KeyValuePair<string, string> FormatSummary(string value)
        {
            var summaryArr = value.Trim('\t').Split('\t');

            if (summaryArr.Length == 1)
            {
                return new KeyValuePair<string, string>(summaryArr[0], "");
            }
            else if (summaryArr.Length == 2)
            {
                return new KeyValuePair<string, string>(summaryArr[0], summaryArr[1]);
            }
            else if (summaryArr.Length > 2)
            {
                var resultValue = string.Join(" ", summaryArr.Take(summaryArr.Length - 1));
                var resultName = summaryArr.Last();

                return new KeyValuePair<string, string>(resultValue, resultName);
            }

            return default(KeyValuePair<string, string>);
        }

        //Maps the sample from a protocol into its sample type.
        private static SampleType? MapSampleType(ProtocolType protocolTypeId, string sampleName)
        {
            // Within each protocol type, the tests run top to bottom and the first match decides
            // the result. A name matching nothing, or any other protocol type, returns null.
            switch (protocolTypeId)
            {
                #region Online Step Mapping
                case ProtocolType.Verification:
                    {
                        // "Rw Blank" is tested before the TOC and IC patterns, so a blank is never
                        // classified as a validation sample.
                        if (Regex.IsMatch(sampleName, @"^\s*Rw\s*Blank")) //Rw Blank
                        {
                            return SampleType.Blank;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*\d*\s*\w*\s*TOC")) //50 ppb TOC, [uW] TOC
                        {
                            return SampleType.TOC_Validation;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*\d*\s*\w*\s*IC")) //50 ppb IC
                        {
                            return SampleType.IC_Validation;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\d*(?:.\d*)\s*\w*\s*S/cm")) //0.055 uS/cm, 18.000 MS/cm
                        {
                            return SampleType.Cond_Validation;
                        }
                        else if (sampleName == "Online Water") //Online Water
                        {
                            return SampleType.Sample;
                        }
                        break;
                    }
                #endregion
                #region Online Stability Mapping
                // For this protocol type, TOC-style names are not tested on their own, so "50 ppb
                // TOC" reaches only the final standard pattern. That pattern needs digits, a unit
                // and TOC; for example, "100.0 ppm TOC" maps to Standard.
                case ProtocolType.Validation:
                    {
                        if (Regex.IsMatch(sampleName, @"^\s*Rw\s*Blank")) //Rw Blank
                        {
                            return SampleType.Blank;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*\d*\s*\w*\s*IC")) //50 ppb IC
                        {
                            return SampleType.IC_Verification;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*Rs\s*\d*\s*(?:ppm|ppb)")) //Rs 100 ppb, Rs 50 ppm
                        {
                            return SampleType.Rs;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*Rss\s*\d*\s*(?:ppm|ppb)")) //Rss 100 ppb, Rss 10 ppm
                        {
                            return SampleType.Rss;
                        }
                        else if (sampleName == "Methanol" || sampleName == "Nicotinamide" || sampleName == "KHP") //Methanol, Nicotinamide, KHP
                        {
                            return SampleType.Standard;
                        }
                        else if (sampleName == "SDBS") //SDBS
                        {
                            // "SDBS" is matched by exact name and grouped with Rss rather than
                            // with Standard.
                            return SampleType.Rss;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*(?:\d+|\d*.\d+)\s*[uµ]S\/cm\s*Standard")
                            || Regex.IsMatch(sampleName, @"^\s*(?:\d+|\d*.\d+)\s*(?:ppb|ppm)\s*TOC")) //1.000 uS/cm Standard, 30.0uS/cm Standard, 100.0 ppm TOC
                        {
                            return SampleType.Standard;
                        }
                        break;
                    }
                #endregion
                #region Independent Step Mapping
                // "Rinse" and "Rw Blank" both map to Blank. The generic "Cond" pattern is tested
                // before the µS/cm Standard pattern, though both give Cond_Verification.
                case ProtocolType.Calibration:
                    {
                        if (Regex.IsMatch(sampleName, @"^\s*Rinse")) //Rinse
                        {
                            return SampleType.Blank;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*Rw\s*Blank")) //Rw Blank
                        {
                            return SampleType.Blank;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*\d*\s*\w*\s*TOC")) //50 ppb TOC, [uW] TOC
                        {
                            return SampleType.TOC_Verification;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*\d*\s*\w*\s*IC")) //50 ppb IC
                        {
                            return SampleType.IC_Verification;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*\d*\s*\w*\s*Cond")) //0.055 uS/cm, 18.000 MS/cm
                        {
                            return SampleType.Cond_Verification;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*Rs\s*\d*\s*(?:ppm|ppb)")) //Rs 100 ppb, Rs 50 ppm
                        {
                            return SampleType.Rs;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*Rss\s*\d*\s*(?:ppm|ppb)")) //Rss 100 ppb, Rss 10 ppm
                        {
                            return SampleType.Rss;
                        }
                        else if (Regex.IsMatch(sampleName, @"^\s*(?:\d+|\d*.\d+)\s*[uµ]S\/cm\s*Standard")) //1.000 uS/cm Standard, 30.0uS/cm Standard
                        {
                            return SampleType.Cond_Verification;
                        }
                        else if (sampleName == "NIST Resistor") //NIST Resistor
                        {
                            return SampleType.Nist_Resistor;
                        }
                        break;
                    }
                #endregion
            }

            return null;
        }

        /// <summary>
        /// Reads consecutive blocks, each laid out as: a table key line, a schema line, a row-count
        /// line, one further line that is skipped, then that many data rows. For example, with the
        /// key at 0 and a count of 3, rows 4 to 6 are taken and the next block starts at 7.
        /// </summary>
        public static Dictionary<string, List<string>> ParseArchive(List<string> rows)
        {
            // Keys are compared after trimming, exactly and case-sensitively, against these
            // spellings.
            var tables = new List<string> { "audit", "error", "occurrance", "run_protocol", "run_vial", "result", "user", "prot_result" };

            var archiveData = new Dictionary<string, List<string>>();

            for (int i = 0; i < rows.Count;)
            {
                var currKey = rows[i].Trim();
                var currSchema = rows[i + 1].Trim();
                // The count line must hold an integer, because int.Parse throws on anything else.
                var rowsInTable = int.Parse(rows[i + 2].Trim());
                var tableRows = rows.Skip(i + 4).Take(rowsInTable).ToList();
                if (tables.Any(x => x == currKey))
                {
                    // Dictionary.Add throws if the same table key appears twice.
                    archiveData.Add(currKey, tableRows);
                    i += rowsInTable + 4;
                    continue;
                }
                else
                {
                    // One unrecognised key discards every table read so far, so the caller gets an
                    // empty dictionary rather than a partial result.
                    archiveData.Clear();
                    break;
                }
            }

            return archiveData;
        }
        #endregion
    }
}
