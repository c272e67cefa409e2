/*
 * Parses the text rows of an analyzer protocol report into NHProtocolRecord objects.
 * ParseProtocols first slides a four-row window over the rows to find where each protocol block
 * starts: either a dashed header box, or a dashed line followed by the autoreagent analyzer title.
 * It then reads each block's fixed descriptive rows and passes the remaining rows to the pass/fail
 * and summary helpers. ParseSummaryData picks a layout by protocol type and then by exact name,
 * building tables and key/value items through row helpers. These helpers share a by-ref row index,
 * so each consumes consecutive rows and leaves the index on the first row it rejects.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.DP900;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.NH;
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Services.Parsing
{
    public static class NHParser
    {
        /// <summary>
        /// Returns one record per detected block, in row order. Each block runs from its header row
        /// up to the next header row or the end of rows, so any text between blocks belongs to the
        /// preceding protocol.
        /// </summary>
        public static List<NHProtocolRecord> ParseProtocols(List<string> rows, TimeZoneInfo timeZone)
        {
            var protocols = new List<NHProtocolRecord>();
            var headerRows = new List<int>();

            // Matches a dashed line, a title line (group 1), an optional 'Lot Number:' line (group
            // 2) and a closing dashed line. Without RegexOptions.Multiline, ^ anchors to the start
            // of the joined window, so a match means the box begins at row i.
            const string headerPattern =
                       @"^[-]+\r\n" +
                       @"\s*(\s*\S.*)(\r\n\s*Lot Number:.*)?\r\n" +
                       @"[-]+";
            // Standalone autoreagent reports have no boxed title; a dashed line directly followed
            // by the analyzer name marks their start.
            const string autoreagentPattern =
                       @"^[-]+\r\n" +
                       @"\s*Galvirex 900 TOC Analyzer";
            // Matches a row holding at least three numbers, each followed by a unit (%, ppb or ppm
            // with optional C, uS/cm or µS/cm, uL or µL), as in '500 ppb 498 ppb 0.4 %'. It
            // separates a dashed box around a result row from a real protocol title.
            const string summaryRowPattern =
                       @"(?:-?(?:\d+\.?\d*|\.\d+)\s*(?:%|pp[bm]C?|[uµ]S\/cm|[uµ]L).*){3,}";

            // Each four-row window needs i + 3 in range, so the last window starts at rows.Count -
            // 4; with fewer than four rows the loop never runs and the result is empty.
            var groupCount = rows.Count - 3;
            for (var i = 0; i < groupCount; i++)
            {
                var group = rows.GetRange(i, 4);
                var compiled = string.Join(Environment.NewLine, group);
                var test = Regex.Match(compiled, headerPattern);
                if (test.Success)
                {
                    //Verify it's a protocol header and not a blank summary
                    if (!Regex.IsMatch(rows[i + 1], summaryRowPattern))
                    {
                        headerRows.Add(i);
                        //Multiline header (lot number) should add 4 (obviously we could just parse all the data in with the header), 
                        // but then that would not support J to K for example
                        i += test.Groups[1].Success ? 4 : 3;
                    }
                }
                else if (Regex.IsMatch(compiled, autoreagentPattern))
                {
                    headerRows.Add(i);
                    // With the loop increment this skips the dashed line, the title and the
                    // following row, so the same block is not detected twice.
                    i += 2;
                }
            }

            // The block-end lookup below relies on header indices being in ascending order.
            headerRows.Sort();
            foreach (var index in Enumerable.Range(0, headerRows.Count))
            {
                var rowIndex = headerRows[index];
                // A block ends where the next header starts; the last block runs to the end of
                // rows.
                var nextRowIndex = index == headerRows.Count - 1 ? rows.Count : headerRows[index + 1];
                var analyzerRow = rows[headerRows[index] + 1];
                // Example: a title row '   Turbo Calibration Results' gives 'Turbo Calibration',
                // which drives both GetProtocolTypeFromName and the exact-name branches in
                // ParseSummaryData.
                var protocolName = analyzerRow.Replace(" Results", "").Trim();

                // Offsets are relative to the header row. A boxed header fills rows +0 to +2, so
                // the description sits at +3, followed by firmware, serial, location and
                // timestamp, and data begins at +8.
                var descriptionIndex = headerRows[index] + 3;
                var firstDataIndex = 8;
                // The autoreagent layout has no box: its title row at +1 is itself the analyzer
                // description, so the descriptive rows start there and data begins at +6.
                if (protocolName.Contains("Galvirex 900 TOC Analyzer"))
                {
                    protocolName = "Autoreagent Verification";
                    descriptionIndex = headerRows[index] + 1;
                    firstDataIndex = 6;
                }
                // A lot line inside the header box pushes every following row down by one.
                if (rows[rowIndex + 2].Contains("Lot Number:"))
                {
                    firstDataIndex++;
                    descriptionIndex++;
                }
                // This looks for a "Lot Number" line among the descriptive rows only, so a header
                // lot line is not counted again.
                var hasLotNumber = rows.Skip(descriptionIndex).Take(rowIndex + firstDataIndex + 1 - descriptionIndex).Any(p => p.Contains("Lot Number"));
                // For a boxed header at row r with no lot line in the box, the scan covers rows
                // r+3 through r+8. A lot row found there sits between location and timestamp, so
                // data starts one row later.
                if (hasLotNumber)
                {
                    firstDataIndex++;
                }

                var type = NHParser.GetProtocolTypeFromName(protocolName);
                // Keeps only this block's rows and drops its header and descriptive rows, so the
                // helpers index data from the first data row.
                var protocolRows = rows.Skip(rowIndex).Take(nextRowIndex - rowIndex).Skip(firstDataIndex).ToList();
                // The timestamp row follows location, or follows the lot row when one is present.
                var offset = 4;
                if (hasLotNumber) { offset = 5; }
                // Each descriptive value is the trimmed text after the first '=' of its row. A row
                // without '=' makes Split(...)[1] throw IndexOutOfRangeException, which aborts the
                // whole parse.
                var protocol = new NHProtocolRecord()
                {
                    Name = protocolName,
                    ProtocolTypeId = type,
                    AnalyzerDescription = rows[descriptionIndex],
                    FirmwareVersion = rows[descriptionIndex + 1].Split('=')[1].Trim(),
                    AnalyzerSerialNumber = rows[descriptionIndex + 2].Split('=')[1].Trim(),
                    Location = rows[descriptionIndex + 3].Split('=')[1].Trim(),
                    LotNumber = hasLotNumber ? rows[descriptionIndex + 4].Split('=')[1].Trim() : null,
                    TimeStamp = UtcParser.RebuildTimestampWithOffset(rows[descriptionIndex + offset].ToNullableUtcDateOffset(), timeZone),
                    Passed = NHParser.IsSystemProtocolPassed(protocolName, protocolRows),
                    SummaryData = NHParser.ParseSummaryData(type, protocolName, protocolRows),
                };
                protocols.Add(protocol);
            }
            return protocols;
        }

        /// <summary>
        /// Checks run in order and the first substring hit wins. A name containing both
        /// 'Calibration' and 'Verification' therefore maps to Calibration, and 'Flow Rate Cal'
        /// falls through to the 'Flow Rate' check.
        /// </summary>
        private static ProtocolType GetProtocolTypeFromName(string name)
        {
            if (name.Contains("Calibration")) { return ProtocolType.Calibration; }
            else if (name.Contains("Verification")) { return ProtocolType.Verification; }
            else if (name.Contains("Validation")) { return ProtocolType.Validation; }

            else if (name.Contains("Flow Rate")) { return ProtocolType.Calibration; }
            else if (name.Contains("System Suitability")) { return ProtocolType.Verification; }
            //57x still includes specificity/robustness, although those likely will be removed eventually.
            else if (name.Contains("Robustness")) { return ProtocolType.Validation; }
            else if (name.Contains("Specificity")) { return ProtocolType.Validation; }
            else if (name.Contains("JP Protocol")) { return ProtocolType.Validation; }
            else
            {
                // ParseSummaryData has no branch for None, so unrecognized protocols get an empty
                // summary list.
                return ProtocolType.None;
            }
        }

        /// <summary>
        /// Returns null when the outcome cannot be read: either for the listed names, or when no
        /// row mentions pass or fail.
        /// </summary>
        private static bool? IsSystemProtocolPassed(string name, IEnumerable<string> rows)
        {
            //netsuite 13109 - Currently there is no way to determine if these protocols pass or fail, as they are not actually calculated
            if (name == "Robustness" || name == "JP Protocol" || name == "System Suitability" || name == "Specificity")
            {
                return null;
            }
            // Only the last row that mentions pass or fail counts, and the comparison ignores case
            // through ToLower.
            var result = rows.LastOrDefault(p => p.ToLower().Contains("pass") || p.ToLower().Contains("fail"))?.ToLower();

            bool? passed = null;
            if (result != null)
            {
                // A row containing both words counts as failed, because 'fail' is tested first.
                if (result.Contains("fail")) { passed = false; }
                else if (result.Contains("pass")) { passed = true; }
            }
            return passed;
        }

        /// <summary>
        /// Turns one 'key = value' or 'key: value' row into summary items. Example: 'KHP Response =
        /// 98.2 % Pass' splits into 'KHP Response' and '98.2 % Pass'. The regex then strips the
        /// verdict, giving the value item '98.2 %' plus a pass/fail item named according to the
        /// protocol.
        /// </summary>
        private static IEnumerable<DP900SummaryItem> ParseSummaryItem(string protocol, string line)
        {
            var items = new List<DP900SummaryItem>();
            var split = Regex.Split(line.Trim(), @"[=:]")
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Select(p => p.Trim());
            var words = split.ToArray();
            // A row that does not split into exactly two parts gives an empty list, which ends the
            // item block. A value containing ':' or '=' also ends it: 'Time: 10:15' yields three
            // parts.
            if (words.Length == 2)
            {
                var match = Regex.Match(words[1], @"\s*(.*)\s+(Pass|Fail)");
                var numberString = match.Success ? match.Groups[1].Value : words[1];
                items.Add(new DP900SummaryItem(words[0], numberString));

                if (match.Success)
                {
                    var key = words[0];
                    // Only the protocols listed here have a pass/fail item format; a verdict under
                    // any other protocol name throws NotImplementedException.
                    switch (protocol)
                    {
                        case "Robustness":
                            items.Add(new DP900SummaryItem("Pass/Fail (range 85% - 115%)", match.Groups[2].Value));
                            break;
                        case "System Suitability":
                        case "JP Protocol":
                            items.Add(new DP900SummaryItem($"{key} Pass/Fail", match.Groups[2].Value));
                            break;
                        default:
                            throw new NotImplementedException("This protocol pass/fail result needs to be implemented.");
                    }
                }
            }
            return items;

        }
        /// <summary>
        /// Consumes consecutive item rows starting at rowIndex. On return, rowIndex points at the
        /// first row that produced no items, or equals rows.Count, so the caller can continue from
        /// there.
        /// </summary>
        private static IEnumerable<DP900SummaryItem> ParseSummaryItemList(string protocol, IList<string> rows, ref int rowIndex)
        {
            var summaryItems = new List<DP900SummaryItem>();
            while (rowIndex < rows.Count)
            {
                var items = NHParser.ParseSummaryItem(protocol, rows[rowIndex]);
                if (!items.Any()) { break; }
                summaryItems.AddRange(items);
                rowIndex++;
            }
            return (summaryItems);
        }

        /// <summary>
        /// Returns a table row as comma-joined cells. It returns null for dashed, blank or '=' rows
        /// and for rows with two or fewer cells, and null is what ends a table in
        /// ParseSummaryTable.
        /// </summary>
        private static string ParseSummaryTableRow(string line)
        {
            if (!line.StartsWith("---") && !string.IsNullOrWhiteSpace(line) && !line.Contains("="))
            {
                // Splits on whitespace unless a unit follows it, so a number stays attached to its
                // unit: 'TOC 500 ppb 498 ppb' gives 'TOC', '500 ppb' and '498 ppb'.
                var split = Regex.Split(line.Trim(), @"\s+(?!%|pp[bm]C?|[uµ]S\/cm|[uµ]L)")
                    .Select(p => NHParser.FixUnitsSpacing(p));
                var elements = split.ToArray();
                if (elements.Length > 2)
                {
                    return string.Join(",", elements);
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the same by-ref contract as ParseSummaryItemList: rows are consumed until
        /// ParseSummaryTableRow returns null, and rowIndex is left on that row.
        /// </summary>
        private static IEnumerable<string> ParseSummaryTable(IList<string> rows, ref int rowIndex)
        {
            var summaryItems = new List<string>();
            while (rowIndex < rows.Count)
            {
                var item = NHParser.ParseSummaryTableRow(rows[rowIndex]);
                if (item == null) { break; }
                summaryItems.Add(item);
                rowIndex++;
            }
            return (summaryItems);
        }

        /// <summary>
        /// summaryRows start at the block's first data row. An unmatched name inside a handled type
        /// throws NotImplementedException, while ProtocolType.None falls through the switch and
        /// returns an empty list.
        /// </summary>
        private static List<DP900Summary> ParseSummaryData(ProtocolType type, string protocolName, List<string> summaryRows)
        {
            var summaries = new List<DP900Summary>();
            switch (type)
            {
                case ProtocolType.Calibration: //224x Calibration or 527x Flow Rate Calibration
                    if (protocolName == "Flow Rate Cal")
                    {
                        var flow = new DP900Summary("Flow Rate Calibration");
                        var flowTableHeaders = "Flow,Expected,Measured,%Diff,Adjusted";
                        flow.TableData = new DP900SummaryTable(flowTableHeaders);
                        // The flow layout has one data row, read at the fixed third position.
                        // Fewer than three rows throws ArgumentOutOfRangeException, and a row
                        // rejected by ParseSummaryTableRow leaves the table empty.
                        var parsedRow = ParseSummaryTableRow(summaryRows[2]);
                        if (parsedRow != null)
                        {
                            flow.TableData.Rows.Add(parsedRow);
                        }
                        summaries.Add(flow);
                    }
                    else if (protocolName == "Multipoint Calibration" || protocolName == "Single Point Calibration" || protocolName == "Turbo Calibration")
                    {
                        var tableHeaders = new List<string> { "TC Calibration", "IC Calibration" };
                        var calibTableHeaders = ",Expected,Measured,Diff,Adjusted";
                        // Builds one summary for every 'TC Calibration' or 'IC Calibration' title
                        // row found in the scan.
                        for (var i = 0; i < summaryRows.Count; i++)
                        {
                            var row = summaryRows[i].Trim();
                            if (tableHeaders.Contains(row)) //TC Calibration or IC Calibration
                            {
                                var calib = new DP900Summary(row);
                                calib.TableData = new DP900SummaryTable(calibTableHeaders);

                                i += 3; //CO2 row, header row, unit rows
                                // The table is cut at the first 'R squared' row so the table
                                // parser never reads it. index counts the consumed rows, and i +=
                                // index lands on the row after the table, which is then checked
                                // for the R squared value.
                                var table = summaryRows.Skip(i).TakeWhile(p => !p.Contains("R squared")).ToList();
                                var index = 0;
                                calib.TableData.Rows.AddRange(NHParser.ParseSummaryTable(table, ref index));
                                i += index;

                                //Handle R2
                                var valueMatch = Regex.Match(summaryRows[i], @".*R squared\s+(.*)\s*");
                                // Group 1 takes the text after 'R squared' and its spaces: 'R
                                // squared   0.9998' gives '0.9998'. A row that does not match adds
                                // no R2 item.
                                if (valueMatch.Success)
                                {
                                    calib.Items.Add(new DP900SummaryItem("R2", valueMatch.Groups[1].Value));
                                    // The loop increment moves past the R squared row.
                                }

                                summaries.Add(calib);
                            }
                        }
                    }
                    else
                    {
                        throw new NotImplementedException($"Protocol Summary Import has not been implemented for {protocolName}");
                    }
                    break;
                case ProtocolType.Validation: //Validation
                    if (protocolName == "Specificity")
                    {
                        var summary = new DP900Summary(protocolName);
                        // Row 0 is skipped; the item list starts at row 1 and ends at the first
                        // row that is not an item.
                        var summaryIndex = 1;
                        summary.Items.AddRange(NHParser.ParseSummaryItemList(protocolName, summaryRows, ref summaryIndex));

                        // Five rows between the item list and the results table are skipped by
                        // position, so the layout must keep exactly that spacing.
                        summaryIndex += 5;
                        var rows = NHParser.ParseSummaryTable(summaryRows, ref summaryIndex);
                        var methanolItems = new List<DP900SummaryItem>();
                        var nicotinamideItems = new List<DP900SummaryItem>();
                        var khpItems = new List<DP900SummaryItem>();
                        // Each table row is a metric (TOC, SD, RSD or %REC) with one column per
                        // standard. Values are regrouped by standard, so all methanol items come
                        // first, then nicotinamide, then KHP, each in table order.
                        foreach (var row in rows)
                        {
                            var data = row.Split(',');
                            // A row with fewer than four cells is logged and skipped rather than
                            // failing the import.
                            if (data.Length < 4) { Log.Debug("Incorrect table size for 900 Specificity"); continue; }
                            switch (data[0])
                            {
                                case "TOC":
                                    methanolItems.Add(new DP900SummaryItem("Methanol Meas Toc Conc", data[1]));
                                    nicotinamideItems.Add(new DP900SummaryItem("Nicotinamide Meas Toc Conc", data[2]));
                                    khpItems.Add(new DP900SummaryItem("KHP Meas Toc Conc", data[3]));
                                    break;
                                case "SD":
                                    methanolItems.Add(new DP900SummaryItem("Methanol SD", data[1]));
                                    nicotinamideItems.Add(new DP900SummaryItem("RSD_NICOTINAMIDE SD", data[2]));
                                    khpItems.Add(new DP900SummaryItem("KHP SD", data[3]));
                                    break;
                                case "RSD":
                                    methanolItems.Add(new DP900SummaryItem("Methanol RSD", data[1]));
                                    nicotinamideItems.Add(new DP900SummaryItem("RSD_NICOTINAMIDE RSD", data[2]));
                                    khpItems.Add(new DP900SummaryItem("KHP RSD", data[3]));
                                    break;
                                case "%REC":
                                    methanolItems.Add(new DP900SummaryItem("Methanol Percent Recovery", data[1]));
                                    nicotinamideItems.Add(new DP900SummaryItem("Nicotinamide Percent Recovery", data[2]));
                                    khpItems.Add(new DP900SummaryItem("KHP Percent Recovery", data[3]));
                                    break;
                                default:
                                    Log.Debug($"Unknown Specificity table row {data[0]}");
                                    break;
                            }
                        }
                        summary.Items.AddRange(methanolItems);
                        summary.Items.AddRange(nicotinamideItems);
                        summary.Items.AddRange(khpItems);
                        // Three rows after the table are skipped before the trailing item list is
                        // read.
                        summaryIndex += 3;

                        summary.Items.AddRange(NHParser.ParseSummaryItemList(protocolName, summaryRows, ref summaryIndex));

                        summaries.Add(summary);
                    }
                    else if (protocolName == "Robustness" || protocolName == "JP Protocol") //KHP Reference Standard, Vanillin - summary items only - 527x
                    {
                        var summary = new DP900Summary(protocolName);
                        var summaryIndex = 1;
                        summary.Items.AddRange(NHParser.ParseSummaryItemList(protocolName, summaryRows, ref summaryIndex));
                        summaries.Add(summary);
                    }
                    else { throw new NotImplementedException($"Protocol Summary Import has not been implemented for {protocolName}"); }
                    break;
                case ProtocolType.Verification: //224x Verification
                    if (protocolName == "System Suitability") //Plat 800 only - No summary table
                    {
                        var suit = new DP900Summary(protocolName);
                        var index = 1;
                        suit.Items.AddRange(NHParser.ParseSummaryItemList(protocolName, summaryRows, ref index));
                        summaries.Add(suit);
                    }
                    else if (protocolName == "Turbo Verification" || protocolName == "Verification")
                    {
                        var tableHeaders = new List<string> { "TOC Verification", "IC Verification" };
                        var verificationTableHeaders = ",Expected,Measured,RSD";
                        //Turbo doesn't have %Diff
                        if (!protocolName.Contains("Turbo")) { verificationTableHeaders += ",%Diff"; }
                        // Each 'TOC Verification' or 'IC Verification' title starts a table. After
                        // ParseSummaryTable, i is on the first non-table row, and the loop
                        // increment steps past it before the title scan resumes.
                        for (var i = 0; i < summaryRows.Count; i++)
                        {
                            var row = summaryRows[i].Trim();

                            if (tableHeaders.Contains(row)) //TOC Verification or IC Verification
                            {
                                var verification = new DP900Summary(row);
                                verification.TableData = new DP900SummaryTable(verificationTableHeaders);

                                i += 3; //CO2 row, header row, unit rows
                                verification.TableData.Rows.AddRange(NHParser.ParseSummaryTable(summaryRows, ref i));

                                summaries.Add(verification);
                            }
                        }
                    }
                    else if (protocolName == "Autoreagent Verification") //224x standalone Autoreagent - No summary items
                    {
                        var verificationTableHeaders = ",Expected,Measured,RSD,%Diff"; //Note order change
                        //No header row, no unit row, two headers
                        var index = 2;
                        // The first table starts at data row 2 and runs to the first non-table
                        // row.
                        var rows = NHParser.ParseSummaryTable(summaryRows, ref index).ToList();

                        // Skips the row that ended the first table. The next row names the unit,
                        // and the second table follows it.
                        index++;
                        // When the block ends after the first table, only that table's rows are
                        // kept.
                        if (index < summaryRows.Count)
                        {
                            //This row contains the units (TOC, etc)
                            var unit = NHParser.FixUnitsSpacing(summaryRows[index++]);
                            foreach (var row in NHParser.ParseSummaryTable(summaryRows, ref index))
                            {
                                // Each second-table row gets the unit label as a prefix: unit
                                // 'TOC' and row 'a,b,c' give 'TOC - a,b,c'. This keeps rows from
                                // both tables distinguishable in the single table.
                                rows.Add($"{unit} - {row}");
                            }
                        }


                        // Rows from both tables go into one summary, with the first table's rows
                        // first.
                        var verification = new DP900Summary(protocolName);
                        verification.TableData = new DP900SummaryTable(verificationTableHeaders);
                        for (var i = 0; i < rows.Count; i++)
                        {
                            var row = rows[i];
                            verification.TableData.Rows.Add(row);
                        }
                        summaries.Add(verification);
                    }
                    else { throw new NotImplementedException($"Protocol Summary Import has not been implemented for {protocolName}"); }
                    break;
            }

            return summaries;
        }

        /// <summary>
        /// When RegexFormat.MatchDoubleAnywhere matches, the value is rebuilt from groups 1 to 4
        /// joined by single spaces; otherwise it is returned unchanged.
        /// </summary>
        private static string FixUnitsSpacing(string value)
        {
            var match = RegexFormat.MatchDoubleAnywhere(value);
            if (match.Success)
            {
                value = $"{match.Groups[1].Value} {match.Groups[2].Value} {match.Groups[3].Value} {match.Groups[4].Value}";
            }
            return value;
        }
    }
}
