/*
 * Parses a comma-separated instrument result export into protocol records. ParseProtocols splits
 * the rows into one block per "Result,n,n" header and reads the name, timestamp, user and version
 * from fixed rows after that header. ParsePartNumberDetails and ParseVialSampleData then work on
 * one record's DataRows, filling its part-number sets, vial records and summary results in place.
 * ParseVialSampleData picks a routine for each protocol type; these routines parse sample tables,
 * group samples by vial id in order of first appearance, and bind statistics and labels to vials
 * by list position. Every timestamp is rebuilt with the time zone given to the constructor.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.FHRL;
using SelvaRa.Objects.Parsing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SelvaRa.Library.Data.Format;

namespace SelvaRa.Services.Parsing
{
    public class FHRLParser
    {
        /// <summary>
        /// Row shapes that ParseSummaryResult accepts. Name_Result needs exactly two comma fields
        /// (description, result). Name_Value_Result needs exactly three (description, value,
        /// result). Name_Value needs exactly two (description, value). Multi_Line_Name_Criteria
        /// uses the matched line as the description and the whole next line as the result.
        /// </summary>
        private enum SummaryResultType
        {
            Name_Result,
            Name_Value_Result,
            Name_Value,
            Multi_Line_Name_Criteria,
        }

        /// <summary>
        /// Used only with UtcParser.RebuildTimestampWithOffset, for protocol header times, sample
        /// row times and part-number expiration dates.
        /// </summary>
        private TimeZoneInfo _timeZone;

        public FHRLParser(TimeZoneInfo timeZone)
        {
            _timeZone = timeZone;
        }

        /// <summary>
        /// Each header row at index key is followed by a fixed layout: the name at key+1, the
        /// timestamp in the second field of key+2, the user id at key+3 and the version at key+4.
        /// Row key+5 is not read, and the data starts at key+6. Every header therefore needs at
        /// least four rows after it. Rows before the first header are ignored, and records come
        /// back in file order.
        /// </summary>
        public List<FHRLProtocolRecord> ParseProtocols(List<string> rows)
        {
            var records = new List<FHRLProtocolRecord>();
            var indexStarts = new List<int>();
            // "\d*" also accepts empty fields, so a line such as "Result,," counts as a header.
            var headerPattern = @"^\s*Result\,\d*\,\d*";
            for (int i = 0; i < rows.Count; i++)
            {
                if (Regex.IsMatch(rows[i], headerPattern))
                {
                    indexStarts.Add(i);
                }
            }

            foreach (var key in indexStarts)
            {
                var name = GetProtocolName(rows[key + 1]);
                // Object initializer assignments run in written order and index post-increments,
                // so TimeStamp reads key+2, UserId reads key+3 and Version reads key+4.
                int index = 2;
                var record = new FHRLProtocolRecord
                {
                    ResultHeader = rows[key],
                    Name = name,
                    DataType = GetTypeFromName(name),
                    TimeStamp = UtcParser.RebuildTimestampWithOffset(rows[key + index++].Split(',')[1].ToNullableUtcDateOffset(), _timeZone),
                    UserId = rows[key + index++].Split(',')[1],
                    Version = rows[key + index++].Split(',')[1]
                };

                // Set after the initializer because it depends on DataType. A name that
                // GetTypeFromName does not know gives None, and then the default ProtocolType.
                record.ProtocolTypeId = GetProtocolTypeFromDataType(record.DataType);

                // Stopping at the next header keeps each record's DataRows free of the following
                // block; the last record runs to the end of the rows.
                record.DataRows.AddRange(rows.Skip(key + 6).TakeWhile(x => !Regex.IsMatch(x, headerPattern)));

                records.Add(record);
            }

            return records;

            // Replace removes every " Results" occurrence before the aliases are mapped. For
            // example, "Sample Cell Cal Results" becomes "Sample Cell Calibration" and "JP
            // Protocol Results" becomes "SDBS Suitability". The result must equal a
            // GetTypeFromName case label exactly, or DataType ends up None.
            string GetProtocolName(string storedName)
            {
                var mappedName = storedName.Replace(" Results", "");
                switch (mappedName)
                {
                    case "Sample Cell Cal":
                        return "Sample Cell Calibration";
                    case "JP TOC Test":
                    case "JP Protocol":
                        return "SDBS Suitability";
                    default:
                        return mappedName;
                }
            }
        }

        /// <summary>
        /// Each "Vial Set Part Number," row starts a block with a fixed layout. That row's second
        /// field is the part number, the next whole row is the description, then comes the lot
        /// number (second field), then the expiration date (second field), then one unread row,
        /// then the vial rows up to a blank line. Details are appended, so a second call adds
        /// duplicates.
        /// </summary>
        public void ParsePartNumberDetails(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            var indexStarts = new List<int>();
            int index;
            var headerPattern = @"^\s*Vial\s+Set\s+Part\s+Number\,";
            for (int i = 0; i < rows.Count; i++)
            {
                if (Regex.IsMatch(rows[i], headerPattern))
                {
                    indexStarts.Add(i);
                }
            }

            // Sets are numbered from 1 in file order.
            var indexCount = 1;
            foreach (var key in indexStarts)
            {
                index = key;
                var detail = new FHRLPartNumberDetail
                {
                    SetNumber = indexCount++
                };
                detail.PartNumber = rows[index++].Split(',')[1].Trim();
                detail.Description = rows[index++].Trim();
                detail.LotNumber = rows[index++].Split(',')[1].Trim();
                // DateTime.TryParse uses the current culture; text it cannot parse passes null on
                // to RebuildTimestampWithOffset.
                detail.ExpirationDate = UtcParser.RebuildTimestampWithOffset(DateTime.TryParse(rows[index++].Split(',')[1], out var parseDate) ? parseDate : (DateTime?)null, _timeZone);
                // Skips the row between the expiration date and the vial rows without reading it.
                index++;
                // Vial rows are read as id, part number, lot and expiration date, so each needs at
                // least four fields. The run ends at the first blank or whitespace-only row, or at
                // the end of DataRows.
                foreach (var vpn in rows.Skip(index).TakeWhile(x => !string.IsNullOrWhiteSpace(x.Trim())).ToList())
                {
                    var vpnValues = vpn.Split(',');
                    detail.VialPartNumbers.Add(new FHRLVialPartNumber
                    {
                        VialId = vpnValues[0].Trim().ToInt(),
                        PartNumber = vpnValues[1].Trim(),
                        LotNumber = vpnValues[2].Trim(),
                        ExpirationDate = UtcParser.RebuildTimestampWithOffset(DateTime.TryParse(vpnValues[3], out var vialDate) ? vialDate : (DateTime?)null, _timeZone),
                    });
                }

                group.PartNumberDetails.Add(detail);
            }
        }

        /// <summary>
        /// FHRLDataType.None and any unlisted type leave the record unchanged. The routines append
        /// to VialRecords and SummaryData, so parsing the same record twice duplicates its entries.
        /// </summary>
        public void ParseVialSampleData(FHRLProtocolRecord group)
        {
            switch (group.DataType)
            {
                case FHRLDataType.Single_Point_Cal:
                    ParseSinglePointCal(group);
                    break;
                case FHRLDataType.Multi_Point_Cal:
                    ParseMultiPointCal(group);
                    break;
                case FHRLDataType.TOC_Linearity:
                    ParseTocLinearity(group);
                    break;
                case FHRLDataType.Acc_Prec_Ver:
                    ParseAccPrecVer(group);
                    break;
                case FHRLDataType.Sample_Cell:
                    ParseSampleCell(group);
                    break;
                case FHRLDataType.System_Suitability:
                    ParseSystemSuitability(group);
                    break;
                case FHRLDataType.Specificity:
                    ParseSpecificity(group);
                    break;
                case FHRLDataType.Robustness:
                    ParseRobustness(group);
                    break;
                case FHRLDataType.SDBS_Suitability:
                    ParseSDBSSuitability(group);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Grouping keeps first-appearance order: the vials of the first TOC table come first,
        /// followed by the conductivity vial. Positions 0 to 2 become Rw, Rw2 and 1.50 ppm TOC, and
        /// position 3 becomes the conductivity standard when present. The TOC table must hold at
        /// least three distinct vial ids.
        /// </summary>
        private void ParseSinglePointCal(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            decimal? condStandard = null;

            var allSamples = ParseSampleTOCData(rows)[0];
            allSamples.AddRange(ParseSampleCondData(rows, ref condStandard));

            // The first stats column is "RW IC", which is why BindVialStats writes ICAvg rather
            // than TOCAvg for vial 0.
            var stats = ParseTOCStats(rows, @"^\s*Rep\,RW\s+IC\,RW2\s+TOC\,1\.50ppm\s+TOC");
            var update = ParseSummaryResult(rows, @"^\s*Single\s+Point\s+Cal\,", SummaryResultType.Name_Result);
            group.Passed = update.Result.ToBool();

            var vialList = allSamples.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();
            BindVialStats(vialList, stats);

            BindVialProps(vialList[0], "Rw", 10, 7, SampleType.Blank);
            BindVialProps(vialList[1], "Rw2", 4, 1, SampleType.Blank);
            BindVialProps(vialList[2], "1.50 ppm TOC", 4, 1, SampleType.CheckStandard);

            // condStandard is set only when a conductivity header has a number between "Cond" and
            // "(". If that text does not parse, the conductivity samples still form vial 3 but
            // receive no stats or label here.
            if (condStandard.HasValue)
            {
                var condStats = FindCondStatRows(rows);
                BindVialCondStats(vialList[3], condStats, condStandard);
                BindVialProps(vialList[3], "Conductivity Standard", 4, 1, SampleType.Cond_Calibration);
            }

            group.VialRecords.AddRange(vialList);
        }

        /// <summary>
        /// Two TOC tables are read. The resulting vial order is the first table's vials, then the
        /// conductivity vial if any, then the second table's vials; index walks these positions.
        /// </summary>
        private void ParseMultiPointCal(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            decimal? condStandard = null;
            var sampleData = ParseSampleTOCData(rows);
            var condSamples = ParseSampleCondData(rows, ref condStandard);
            // For example, with conductivity samples, vial 1 of the second table becomes 5;
            // without them, it becomes 4. This keeps it from merging with the same id from the
            // first table when grouped.
            var sampleDataIncrement = condSamples.Count > 0 ? 4 : 3;
            sampleData[1].ForEach(x => x.VialId += sampleDataIncrement);

            // filteredSamples is the same list as sampleData[0]. The AddRange calls grow it in
            // place, and their order fixes the vial order.
            var filteredSamples = sampleData[0];
            filteredSamples.AddRange(condSamples);
            filteredSamples.AddRange(sampleData[1]);

            // caStats covers the first three vials, and milliStats covers the three vials taken
            // from the second table.
            var caStats = ParseTOCStats(rows, @"^\s*Rep\,RW\s+IC\,RW2\s+TOC\,1\.50ppm\s+TOC");
            var milliStats = ParseTOCStats(rows, @"^\s*Rep\,RW3\s+TOC\,1\.00ppm\s+TOC\,500ppb\s+TOC");
            var update = ParseSummaryResult(rows, @"^\s*Multipoint\s+Cal\,", SummaryResultType.Name_Result);
            group.Passed = update.Result.ToBool();

            var vialList = filteredSamples.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();
            BindVialStats(vialList, caStats);

            int index = 0;
            BindVialProps(vialList[index++], "Rw", 10, 7, SampleType.Blank);
            BindVialProps(vialList[index++], "Rw2", 4, 1, SampleType.Blank);
            BindVialProps(vialList[index++], "1.50 ppm TOC", 4, 1, SampleType.CheckStandard);

            // With conductivity, vial 3 takes the conductivity stats and milliStats start at
            // position 4; without it, they start at 3. Because offset is non-zero, the first
            // milliStats line always goes to TOCAvg.
            if (condSamples.Count > 0)
            {
                var condStats = FindCondStatRows(rows);
                BindVialCondStats(vialList[3], condStats, condStandard);
                BindVialStats(vialList, milliStats, 4);
                BindVialProps(vialList[index++], "Conductivity Standard", 4, 1, SampleType.Cond_Calibration);
            }
            else
            {
                BindVialStats(vialList, milliStats, 3);
            }
            BindVialProps(vialList[index++], "Rw3", 4, 1, SampleType.Blank);
            BindVialProps(vialList[index++], "1.0 ppm TOC", 4, 1, SampleType.CheckStandard);
            BindVialProps(vialList[index++], "500 ppb TOC", 4, 1, SampleType.CheckStandard);

            // Unlike the single point routine, the pass/fail row is also kept as a summary.
            group.SummaryData.Add(update);
            group.VialRecords.AddRange(vialList);
        }

        private void ParseTocLinearity(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            var sampleData = ParseSampleTOCData(rows)[0];
            var stats = ParseLinearityStats(rows);

            var vialList = sampleData.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();
            for (int i = 0; i < 4; i++)
            {
                var vial = vialList[i];
                vial.Adjusted = stats[0][i];
                vial.TOCAvg = stats[1][i];
                vial.TOCStd = stats[2][i];
            }

            BindVialProps(vialList[0], "750 ppb TOC", 4, 1, SampleType.Linearity);
            BindVialProps(vialList[1], "500 ppb TOC", 4, 1, SampleType.Linearity);
            BindVialProps(vialList[2], "250 ppb TOC", 4, 1, SampleType.Linearity);
            BindVialProps(vialList[3], "Rw", 4, 1, SampleType.Blank);

            // ParseSummaryResult returns null when its row is missing or has a different field
            // count; these results are added without filtering.
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*R2\,(.*)\,\w+", SummaryResultType.Name_Value_Result));
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Slope\,(.*)", SummaryResultType.Name_Value));
            // Intercept appears twice: the first match is stored as "Linearity Intercept", and the
            // second (skipCount 1) as "LOD/LOQ Intercept".
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Intercept\,(.*)", SummaryResultType.Name_Value, descPrefix: "Linearity"));
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Intercept\,(.*)", SummaryResultType.Name_Value, skipCount: 1, descPrefix: "LOD/LOQ"));
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*LOD\,(.*)", SummaryResultType.Name_Value));
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*LOQ\,(.*)", SummaryResultType.Name_Value));

            group.VialRecords.AddRange(vialList);
        }

        /// <summary>
        /// Vial 0 is the Rw blank, vial 1 the 500 ppb standard, and vial 2 the conductivity
        /// standard when any conductivity samples exist. Averages and deviations come from labelled
        /// summary rows, not from stats tables.
        /// </summary>
        private void ParseAccPrecVer(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            decimal? condStandard = null;
            var sampleData = ParseSampleTOCData(rows)[0];
            var condSamples = ParseSampleCondData(rows, ref condStandard);
            sampleData.AddRange(condSamples);
            bool includeCondPass = condSamples.Count > 0;
            var vialList = sampleData.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();

            BindVialProps(vialList[0], "Rw", 10, 7, SampleType.Blank);
            BindVialProps(vialList[1], "500 ppb", 4, 1, SampleType.Rs);

            FHRLResult description = null;

            description = ParseSummaryResult(rows, @"^\s*Rw\s+Avg\(ppb\)\,.*", SummaryResultType.Name_Value);
            // The null-conditional leaves TOCAvg null when the row is missing or has the wrong
            // field count.
            vialList[0].TOCAvg = description?.Value.ToNullableDecimal();

            // The adjusted standard concentration is stored only as a summary, not on a vial.
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Rw\s+Adj\s+Std\s+Concentration\(ppb\)\,.*", SummaryResultType.Name_Value));

            description = ParseSummaryResult(rows, @"^\s*TOC\s+Avg\(ppb\)\,.*", SummaryResultType.Name_Value);
            vialList[1].TOCAvg = description?.Value.ToNullableDecimal();

            description = ParseSummaryResult(rows, @"^\s*TOC\s+SD\(ppb\)\,.*", SummaryResultType.Name_Value);
            vialList[1].TOCStd = description?.Value.ToNullableDecimal();

            description = ParseSummaryResult(rows, @"^\s*TOC\s+RSD\,.*\,\w+", SummaryResultType.Name_Value_Result);
            vialList[1].TOCRsd = description?.Value.ToNullableDecimal();
            group.SummaryData.Add(description);

            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*TOC\s+Accuracy\,.*\,\w+", SummaryResultType.Name_Value_Result));
            if (includeCondPass)
            {
                BindVialProps(vialList[2], "Conductivity Standard", 4, 1, SampleType.Cond_Verification);
                description = ParseSummaryResult(rows, @"^\s*Cond\s+Avg\(uS\/cm\)\,.*", SummaryResultType.Name_Value);
                vialList[2].TCondAvg = description?.Value.ToNullableDecimal();

                description = ParseSummaryResult(rows, @"^\s*Cond\s+SD\(uS\/cm\)\,.*", SummaryResultType.Name_Value);
                vialList[2].TCondStd = description?.Value.ToNullableDecimal();

                description = ParseSummaryResult(rows, @"^\s*Cond\s+RSD\,.*\,\w+", SummaryResultType.Name_Value_Result);
                vialList[2].TCondRsd = description?.Value.ToNullableDecimal();
                group.SummaryData.Add(description);

                group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Cond\s+Accuracy\,.*\,\w+", SummaryResultType.Name_Value_Result));

                group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Cell\s+constant\,.*", SummaryResultType.Name_Value));

                // Regex matching is case-sensitive, so "Acceptance criteria," (two-field row) and
                // the later "acceptance criteria:" (heading followed by a text line) find
                // different rows. Summaries are added in this order: per-code test and criteria
                // pairs, resistor lines, multi-line criteria, then meter errors.
                var pharmaCodes = new List<string>() { "USP", "EP", "CP", "IP" };
                foreach (var x in pharmaCodes)
                {
                    group.SummaryData.Add(ParseSummaryResult(rows, $@"^\s*{x}\s+Cell\s+constant\s+test\,.*", SummaryResultType.Name_Result));
                    group.SummaryData.Add(ParseSummaryResult(rows, $@"^\s*{x}\s+Acceptance\s+criteria\,", SummaryResultType.Name_Result));
                }

                group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Certified\s+resistor\,.*", SummaryResultType.Name_Result));
                group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Theoretical\s+response\,.*", SummaryResultType.Name_Result));
                group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Measured\s+response\,.*", SummaryResultType.Name_Result));

                foreach (var x in pharmaCodes)
                {
                    group.SummaryData.Add(ParseSummaryResult(rows, $@"^\s*{x}\s+acceptance\s+criteria\:", SummaryResultType.Multi_Line_Name_Criteria));
                }
                foreach (var x in pharmaCodes)
                {
                    // Meter calibration error rows need exactly three fields: name, value and
                    // result.
                    group.SummaryData.Add(ParseSummaryResult(rows, $@"^\s*{x}\s+Meter\s+cal\s+error\,.*\,\w+", SummaryResultType.Name_Value_Result));
                }
            }
            // note: sometimes, "^\s*Cell constant\,.*",  appears in the file, and 
            // the ITC calculations may not have all the rows we'll need to fully parse.
            // We just remove that whole metric and keep moving.
            group.SummaryData.RemoveAll(x => x == null);

            group.VialRecords.AddRange(vialList);
        }

        /// <summary>
        /// Only conductivity samples are read, so the single vial sits at position 0 and takes the
        /// conductivity stats and the Cond25 RSD.
        /// </summary>
        private void ParseSampleCell(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            decimal? condStandard = null;
            List<FHRLVialRecord> vialList;

            var allSamples = ParseSampleCondData(rows, ref condStandard);

            ParseStats(rows, @"^\s*\,[0-9]*\.[0-9]*uS/cm");

            vialList = allSamples.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();

            var condStats = FindCondStatRows(rows);
            BindVialCondStats(vialList[0], condStats, condStandard);

            BindVialProps(vialList[0], "Sample Cell", 4, 1, SampleType.Cond_Validation);

            FHRLResult tRsd = null;
            // The Cond25 RSD row must have three fields; its value goes on the vial and the whole
            // result into the summaries.
            tRsd = ParseSummaryResult(rows, @"^\s*Cond25\s+RSD\,.*\,\w+", SummaryResultType.Name_Value_Result);
            vialList[0].TCondRsd = tRsd?.Value.ToNullableDecimal();
            group.SummaryData.Add(tRsd);

            // The old and new cell constants are two-field rows kept only as summaries.
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Old\s+cell\s+constant\,.*", SummaryResultType.Name_Value));
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*New\s+cell\s+constant\,.*", SummaryResultType.Name_Value));

            group.VialRecords.AddRange(vialList);
        }

        /// <summary>
        /// The three summary lookups are listed in vial order, so description[i] supplies the TOC
        /// average for vial i (Rw, Rs, Rss). This needs at least three vials.
        /// </summary>
        private void ParseSystemSuitability(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            var sampleData = ParseSampleTOCData(rows)[0];

            var description = new List<FHRLResult>
            {
                ParseSummaryResult(rows, @"^\s*Rw\s*\(ppb\)\,.*", SummaryResultType.Name_Value),
                ParseSummaryResult(rows, @"^\s*Rs\s*\(ppb\)\,.*", SummaryResultType.Name_Value),
                ParseSummaryResult(rows, @"^\s*Rss\s*\(ppb\)\,.*", SummaryResultType.Name_Value),
            };

            var vialList = sampleData.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();

            for (int i = 0; i < 3; i++)
            {
                var vial = vialList[i];
                vial.TOCAvg = description[i]?.Value.ToNullableDecimal();
            }

            BindVialProps(vialList[0], "Rw", 10, 7, SampleType.Blank);
            BindVialProps(vialList[1], "Rs", 4, 1, SampleType.Rs);
            BindVialProps(vialList[2], "Rss", 4, 1, SampleType.Rss);

            // Response Efficiency carries a value and a result, while Response Limit carries only
            // a value.
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Response\s+Efficiency\,.*\,\w+", SummaryResultType.Name_Value_Result));
            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Response\s+Limit\(ppb\)\,.*", SummaryResultType.Name_Value));

            group.VialRecords.AddRange(vialList);
        }

        /// <summary>
        /// Vial 0 is the blank, and vials 1 to 3 are the three control standards in the column
        /// order of the stats header.
        /// </summary>
        private void ParseSpecificity(FHRLProtocolRecord group)
        {
            const int PPM_TO_PPB = 1000;
            var rows = group.DataRows;
            var sampleData = ParseSampleTOCData(rows)[0];

            var update = ParseSummaryResult(rows, @"^\s*Specificity\s+Pass/Fail\,.*", SummaryResultType.Name_Result);
            var vialList = sampleData.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();

            BindVialProps(vialList[0], "Rw", 10, 7, SampleType.Blank);
            BindVialProps(vialList[1], "500 ppb Methanol", 4, 1, SampleType.Specificity);
            BindVialProps(vialList[2], "500 ppb Nicotinamide", 4, 1, SampleType.Specificity);
            BindVialProps(vialList[3], "500 ppb KHP", 4, 1, SampleType.Specificity);

            // The blank may be reported in ppb or ppm. For example, "Blank (ppm),0.4" gives 0.4 ×
            // 1000 = 400. A null average stays null under the lifted multiplication, and the "ppm"
            // check is case-sensitive.
            var description = ParseSummaryResult(rows, @"^\s*Blank\s*\(pp[bm]\)\,.*", SummaryResultType.Name_Value);
            vialList[0].TOCAvg = description?.Value.ToNullableDecimal();
            if (description != null && description.Description.Contains("ppm"))
            {
                vialList[0].TOCAvg *= PPM_TO_PPB;
            }

            var stats = ParseStats(rows, @"^\s*\,Methanol\,Nicotinamide\,KHP");
            var controlStandardList = new List<string>() { "Methanol", "Nicotinamide", "KHP" };
            for (int offset = 0; offset < 3; offset++)
            {
                var vial = vialList[offset + 1];

                vial.TOCAvg = stats[0][offset];
                vial.TOCStd = stats[1][offset];
                vial.TOCRsd = stats[2][offset];

                group.SummaryData.Add(new FHRLResult
                {
                    Description = $"{controlStandardList[offset]} Recovery",
                    Value = $"{stats[3][offset]}%"
                });
            }

            // The pass/fail result is added after the three recovery entries.
            group.SummaryData.Add(update);
            group.VialRecords.AddRange(vialList);
        }

        /// <summary>
        /// Same layout as system suitability, except that the Rw blank uses 8 repetitions and 5
        /// rejections and the only summary is relative recovery.
        /// </summary>
        private void ParseRobustness(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            var sampleData = ParseSampleTOCData(rows)[0];

            var description = new List<FHRLResult>
            {
                ParseSummaryResult(rows, @"^\s*Rw\s*\(ppb\)\,.*", SummaryResultType.Name_Value),
                ParseSummaryResult(rows, @"^\s*Rs\s*\(ppb\)\,.*", SummaryResultType.Name_Value),
                ParseSummaryResult(rows, @"^\s*Rss\s*\(ppb\)\,.*", SummaryResultType.Name_Value),
            };

            var vialList = sampleData.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();

            BindVialProps(vialList[0], "Rw", 8, 5, SampleType.Blank);
            BindVialProps(vialList[1], "Rs", 4, 1, SampleType.Rs);
            BindVialProps(vialList[2], "Rss", 4, 1, SampleType.Rss);

            for (int i = 0; i < 3; i++)
            {
                var vial = vialList[i];
                vial.TOCAvg = description[i]?.Value.ToNullableDecimal();
            }

            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Relative\s+Recovery\,.*\,\w+", SummaryResultType.Name_Value_Result));

            group.VialRecords.AddRange(vialList);
        }
        /// <summary>
        /// The KCl branch runs only when the TOC table yields exactly four vials. It labels and
        /// fills vial 2 and leaves vial 3 as grouped.
        /// </summary>
        private void ParseSDBSSuitability(FHRLProtocolRecord group)
        {
            var rows = group.DataRows;
            var sampleData = ParseSampleTOCData(rows)[0];

            var vialList = sampleData.GroupBy(s => s.VialId).Select(g => new FHRLVialRecord { VialId = g.Key, SampleRecords = g.ToList() }).ToList();
            var hasCondStandard = vialList.Count == 4;
            BindVialProps(vialList[0], "Rw", 8, 5, SampleType.Blank);
            BindVialProps(vialList[1], "500 ppb SDBS", 6, 3, SampleType.Linearity);

            FHRLResult readingResult = null;
            readingResult = ParseSummaryResult(rows, @"^\s*Blank\s*\,.*", SummaryResultType.Name_Value);
            vialList[0].TOCAvg = readingResult?.Value.ToNullableDecimal();

            readingResult = ParseSummaryResult(rows, @"^\s*500ppbC\s*SDBS\,.*", SummaryResultType.Name_Value);
            vialList[1].TOCAvg = readingResult?.Value.ToNullableDecimal();

            group.SummaryData.Add(ParseSummaryResult(rows, @"^\s*Blank\s+Corrected\s*500ppbC\s*SDBS\,.*\,\w+", SummaryResultType.Name_Value_Result));

            if (hasCondStandard)
            {
                BindVialProps(vialList[2], "KCl Standard", 4, 1, SampleType.Standard);
                // "KCL\s*\," does not match the "KCLDiff" rows, so the two row families stay
                // apart. skipCount 2 takes the third match: the third KCL row gives TempAvg. The
                // first Diff row (two fields) gives PercDiff, and the third Diff row (three
                // fields) gives TCondRsd.
                string valuePattern = @"^\s*29\.4uS/cm\s*KCL\s*";
                readingResult = ParseSummaryResult(rows, $@"{valuePattern}\,.*", SummaryResultType.Name_Value);
                vialList[2].TCondAvg = readingResult?.Value.ToNullableDecimal();

                readingResult = ParseSummaryResult(rows, $@"{valuePattern}\s*\,.*", SummaryResultType.Name_Value, 2);
                vialList[2].TempAvg = readingResult?.Value.ToNullableDecimal();

                readingResult = ParseSummaryResult(rows, $@"{valuePattern}Diff\,.*", SummaryResultType.Name_Value);
                vialList[2].PercDiff = readingResult?.Value.ToNullableDecimal();

                readingResult = ParseSummaryResult(rows, $@"{valuePattern}Diff\,.*", SummaryResultType.Name_Value_Result, 2);
                vialList[2].TCondRsd = readingResult?.Value.ToNullableDecimal();
            }

            group.VialRecords.AddRange(vialList);
        }

        #region sample & stats parse

        /// <summary>
        /// Returns one list per TOC table, in file order. Callers index [0], so at least one table
        /// must exist. Each row needs seven fields: vial, repeat, time, reject, TOC as text, IC and
        /// TC. int.Parse throws on a repeat number that is not an integer. A table ends at a blank
        /// row or at the end of the rows.
        /// </summary>
        private List<List<FHRLSampleRecord>> ParseSampleTOCData(List<string> rows)
        {
            var sampleData = new List<List<FHRLSampleRecord>>();
            var indexStarts = new List<int>();
            for (int i = 0; i < rows.Count; i++)
            {
                // Conductivity tables, which have "Cond" after "Reject", do not match this header.
                if (Regex.IsMatch(rows[i], @"^\s*Vial\,Rep\,Time\,Reject\,TOC"))
                {
                    indexStarts.Add(i);
                }
            }

            foreach (var key in indexStarts)
            {
                var sampleRows = rows.Skip(key + 1).TakeWhile(x => !string.IsNullOrWhiteSpace(x.Trim())).ToList();
                var setSamples = new List<FHRLSampleRecord>();
                foreach (var row in sampleRows)
                {
                    var rowValues = row.Split(',');
                    setSamples.Add(new FHRLSampleRecord
                    {
                        VialId = rowValues[0].ToInt(),
                        RepeatNum = int.Parse(rowValues[1]),
                        TimeStamp = UtcParser.RebuildTimestampWithOffset(rowValues[2].ToNullableUtcDateOffset(), _timeZone),
                        IsReject = rowValues[3].ToBool(),
                        TOC = rowValues[4],
                        IC = rowValues[5].ToNullableDecimal(),
                        TC = rowValues[6].ToNullableDecimal(),
                    });
                }
                sampleData.Add(setSamples);
            }

            return sampleData;
        }

        /// <summary>
        /// All conductivity tables are flattened into one list. Each header overwrites
        /// condStandard, so the last header wins; with no header, the caller's value is kept. The
        /// sample value stays text in TCond, and each row needs five fields.
        /// </summary>
        private List<FHRLSampleRecord> ParseSampleCondData(List<string> rows, ref decimal? condStandard)
        {
            var sampleData = new List<FHRLSampleRecord>();
            var indexStarts = new List<int>();
            for (int i = 0; i < rows.Count; i++)
            {
                var stdPartMatch = Regex.Match(rows[i], @"^\s*Vial\,Rep\,Time\,Reject\,Cond(.*)\(");
                if (stdPartMatch.Success)
                {
                    // The greedy group captures the text between "Cond" and the last "(" on the
                    // line. The invariant culture with NumberStyles.Number allows surrounding
                    // spaces, so " 25.0 " gives 25.0, while non-numeric text gives null.
                    condStandard = decimal.TryParse(stdPartMatch.Groups[1].Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal dec) ? dec : (decimal?)null;
                    indexStarts.Add(i);
                }
            }

            foreach (var key in indexStarts)
            {
                var sampleRows = rows.Skip(key + 1).TakeWhile(x => !string.IsNullOrWhiteSpace(x.Trim())).ToList();
                foreach (var row in sampleRows)
                {
                    var rowValues = row.Split(',');
                    sampleData.Add(new FHRLSampleRecord
                    {
                        VialId = rowValues[0].ToInt(),
                        RepeatNum = int.Parse(rowValues[1]),
                        TimeStamp = UtcParser.RebuildTimestampWithOffset(rowValues[2].ToNullableUtcDateOffset(), _timeZone),
                        IsReject = rowValues[3].ToBool(),
                        TCond = rowValues[4],
                    });
                }
            }

            return sampleData;
        }

        /// <summary>
        /// The sequence is lazy: it runs from the first "Rep,...tCond" row, inclusive, up to the
        /// row before the next blank. It is empty if no row matches, and each FirstOrDefault in
        /// BindVialCondStats enumerates it again.
        /// </summary>
        private IEnumerable<string> FindCondStatRows(List<string> rows)
        {
            return rows.SkipWhile(p => !Regex.IsMatch(p, @"^\s*Rep,(.*)tCond")).TakeWhile(p => !string.IsNullOrWhiteSpace(p));
        }

        #region stat parse harness

        /// <summary>
        /// Uses the stats parser with the linearity header, whose columns are 750 ppb, 500 ppb, 250
        /// ppb and RW.
        /// </summary>
        private List<List<decimal?>> ParseLinearityStats(List<string> rows)
        {
            return ParseStats(rows, @"^\s*\,750\s*ppb\,500\s*ppb\,250\s*ppb\,RW");
        }

        /// <summary>
        /// After each header, rows that start with digits and a comma (the per-repeat rows) are
        /// skipped. The following rows up to a blank line each become one list of values. For
        /// example, header, "1,…", "2,…", "Avg,…", "SD,…", blank gives [Avg values, SD values].
        /// Several matching headers append in order.
        /// </summary>
        private List<List<decimal?>> ParseStats(List<string> rows, string pattern)
        {
            var list = new List<List<decimal?>>();
            var indexStarts = new List<int>();
            for (int i = 0; i < rows.Count; i++)
            {
                if (Regex.IsMatch(rows[i], pattern))
                {
                    indexStarts.Add(i);
                }
            }

            foreach (var key in indexStarts)
            {
                rows.Skip(key + 1).SkipWhile(x => Regex.IsMatch(x, @"^\s*\d+\,")).TakeWhile(x => !string.IsNullOrWhiteSpace(x.Trim())).ToList().ForEach(x => { list.Add(ParseStatsLine(x)); });
            }
            return list;
        }

        /// <summary>
        /// Same logic as ParseStats. BindVialStats reads its lines as average, expected, percent
        /// difference and adjusted.
        /// </summary>
        private List<List<decimal?>> ParseTOCStats(List<string> rows, string pattern)
        {
            var list = new List<List<decimal?>>();
            var indexStarts = new List<int>();
            for (int i = 0; i < rows.Count; i++)
            {
                if (Regex.IsMatch(rows[i], pattern))
                {
                    indexStarts.Add(i);
                }
            }

            foreach (var key in indexStarts)
            {
                rows.Skip(key + 1).SkipWhile(x => Regex.IsMatch(x, @"^\s*\d+\,")).TakeWhile(x => !string.IsNullOrWhiteSpace(x.Trim())).ToList().ForEach(x => { list.Add(ParseStatsLine(x)); });
            }
            return list;
        }

        /// <summary>
        /// Returns null when no row matches, when the row is blank, or when the field count differs
        /// from the one the type requires. descPrefix is joined to the description with a space.
        /// </summary>
        private FHRLResult ParseSummaryResult(List<string> rows, string pattern, SummaryResultType type, int? skipCount = null, string descPrefix = "", int offset = 0)
        {
            var descriptionPrefix = string.IsNullOrWhiteSpace(descPrefix) ? "" : descPrefix + " ";
            if (type == SummaryResultType.Multi_Line_Name_Criteria)
            {
                // Uses the first matching line and the line after it, so the match must not be the
                // last row.
                var multiKey = rows.FindIndex(x => Regex.IsMatch(x, pattern));
                if (multiKey < 0) { return null; }
                return new FHRLResult
                {
                    Description = descriptionPrefix + rows[multiKey].Trim(),
                    Result = rows[multiKey + 1].Trim()
                };
            }

            string row = "";
            // Without skipCount the first match is used; otherwise matches are skipped from zero,
            // so skipCount 1 picks the second match.
            if (!skipCount.HasValue)
            {
                row = rows.FirstOrDefault(x => Regex.IsMatch(x, pattern));
            }
            else
            {
                row = rows.Where(x => Regex.IsMatch(x, pattern)).Skip(skipCount.Value).FirstOrDefault();
            }
            if (!string.IsNullOrWhiteSpace(row))
            {
                // Field counts must be exact. "R2,0.998,Pass" works for Name_Value_Result and
                // "Slope,1.02" for Name_Value, but a row with an extra comma gives null. offset
                // shifts the columns read; every call here leaves it at 0.
                var rowValues = row.Split(',');
                switch (type)
                {
                    case SummaryResultType.Name_Result:
                        if (rowValues.Length != 2) { return null; }
                        return new FHRLResult
                        {
                            Description = descriptionPrefix + rowValues[0 + offset].Trim(),
                            Result = rowValues[1 + offset].Trim()
                        };
                    case SummaryResultType.Name_Value_Result:
                        if (rowValues.Length != 3) { return null; }
                        return new FHRLResult
                        {
                            Description = descriptionPrefix + rowValues[0 + offset].Trim(),
                            Value = rowValues[1 + offset].Trim(),
                            Result = rowValues[2 + offset].Trim()
                        };
                    case SummaryResultType.Name_Value:
                        if (rowValues.Length != 2) { return null; }
                        return new FHRLResult
                        {
                            Description = descriptionPrefix + rowValues[0 + offset].Trim(),
                            Value = rowValues[1 + offset].Trim()
                        };
                }
            }
            return null;
        }

        #endregion

        #endregion

        #region Vial Grouping from Stats

        private static void BindVialStats(List<FHRLVialRecord> vialList, List<List<decimal?>> values, int offset = 0)
        {
            for (int i = 0; i < 3; i++)
            {
                var ind = i + offset;
                var vial = vialList[ind];
                // Only list position 0 is the IC column ("RW IC"); every other position holds a
                // TOC average.
                if (ind == 0)
                {
                    vial.ICAvg = values[0][i];
                }
                else
                {
                    vial.TOCAvg = values[0][i];
                }
                vial.Expected = values[1][i];
                vial.PercDiff = values[2][i];
                vial.Adjusted = values[3][i];
            }
        }

        /// <summary>
        /// Takes the first row starting with "Avg", "Exp", "Diff" or "Adj", with a case-sensitive
        /// match and no trimming, and uses its first value after the label. A missing row parses as
        /// an empty string, gives an empty list and leaves the field null.
        /// </summary>
        private static void BindVialCondStats(FHRLVialRecord vial, IEnumerable<string> rows, decimal? condStandard)
        {
            var condStats = rows.FirstOrDefault(p => p.StartsWith("Avg"));
            var expStats = rows.FirstOrDefault(p => p.StartsWith("Exp"));
            var diffStats = rows.FirstOrDefault(p => p.StartsWith("Diff"));
            var adjStats = rows.FirstOrDefault(p => p.StartsWith("Adj"));
            var sValues = ParseStatsLine(condStats ?? string.Empty);
            var expValues = ParseStatsLine(expStats ?? string.Empty);
            var diffValues = ParseStatsLine(diffStats ?? string.Empty);
            var adjValues = ParseStatsLine(adjStats ?? string.Empty);

            vial.CondStandard = condStandard;
            vial.TCondAvg = sValues.Count > 0 ? sValues[0] : null;
            vial.Expected = expValues.Count > 0 ? expValues[0] : null;
            vial.PercDiff = diffValues.Count > 0 ? diffValues[0] : null;
            vial.Adjusted = adjValues.Count > 0 ? adjValues[0] : null;
        }


        /// <summary>
        /// Callers pass fixed counts per sample type, such as 10 repetitions and 7 rejections for
        /// the Rw blank in calibrations.
        /// </summary>
        private static void BindVialProps(FHRLVialRecord vial, string sampleName, short repCount, short rejCount, SampleType? sampleType)
        {
            vial.SampleName = sampleName;
            vial.RepetitionCount = repCount;
            vial.RejectionCount = rejCount;
            vial.SampleTypeId = sampleType;
        }

        /// <summary>
        /// Drops the label field and converts the rest in order. For example, "Avg,1.2,3.4" gives
        /// values from "1.2" and "3.4", while an empty line gives an empty list.
        /// </summary>
        private static List<decimal?> ParseStatsLine(string line)
        {
            var list = new List<decimal?>();
            line.Split(',').Skip(1).ToList().ForEach(x => { list.Add(x.ToNullableDecimal()); });
            return list;
        }

        #endregion

        #region Enum Translators

        /// <summary>
        /// Matches the names produced by GetProtocolName exactly and case-sensitively; any other
        /// name gives None.
        /// </summary>
        private static FHRLDataType GetTypeFromName(string name)
        {
            switch (name)
            {
                case "Single Point Calibration":
                    return FHRLDataType.Single_Point_Cal;
                case "Multipoint Calibration":
                    return FHRLDataType.Multi_Point_Cal;
                case "Linearity":
                    return FHRLDataType.TOC_Linearity;
                case "Acc/Prec/Ver":
                    return FHRLDataType.Acc_Prec_Ver;
                case "Sample Cell Calibration":
                    return FHRLDataType.Sample_Cell;
                case "System Suitability":
                    return FHRLDataType.System_Suitability;
                case "Specificity":
                    return FHRLDataType.Specificity;
                case "Robustness":
                    return FHRLDataType.Robustness;
                case "SDBS Suitability":
                    return FHRLDataType.SDBS_Suitability;
                default:
                    return FHRLDataType.None;
            }
        }

        /// <summary>
        /// None, and any type not listed, falls to default(ProtocolType), the enum's zero value.
        /// </summary>
        private static ProtocolType GetProtocolTypeFromDataType(FHRLDataType dataType)
        {
            switch (dataType)
            {
                case FHRLDataType.Single_Point_Cal:
                    return ProtocolType.Calibration;
                case FHRLDataType.Multi_Point_Cal:
                    return ProtocolType.Calibration;
                case FHRLDataType.TOC_Linearity:
                    return ProtocolType.Validation;
                case FHRLDataType.Acc_Prec_Ver:
                    return ProtocolType.Verification;
                case FHRLDataType.Sample_Cell:
                    return ProtocolType.Calibration;
                case FHRLDataType.System_Suitability:
                    return ProtocolType.Verification;
                case FHRLDataType.Specificity:
                    return ProtocolType.Validation;
                case FHRLDataType.Robustness:
                    return ProtocolType.Validation;
                case FHRLDataType.SDBS_Suitability:
                    return ProtocolType.Validation;
                default:
                    return default(ProtocolType);
            }
        }


        #endregion
    }
}
