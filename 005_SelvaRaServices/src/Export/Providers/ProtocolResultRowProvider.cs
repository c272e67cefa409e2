/*
 * Builds the rows of an exported protocol results grid, which GetEnumerator streams in a fixed
 * order: protocol detail label/value rows, a blank row, vial result rows from
 * VialResultRowProvider when any vials exist, the results summary, a blank row, signature rows and
 * a final blank row. Which detail rows appear depends on the active export display settings, and
 * the summary content comes from ProtocolSummaryFactory. Building the details writes
 * CondCorrectionTemp onto the protocol's extension object, so reading the rows changes the
 * protocol. GetEnumerator is an iterator, so every enumeration rebuilds all rows from the
 * protocol's current state.
 */
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Results;
using SelvaRa.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Export.Providers
{
    /// <summary>
    /// Provides row data to fill an exported protocol results grid.
    /// </summary>
    public class ProtocolResultRowProvider : RowProvider
    {
        /// <summary>
        /// Set only by the constructor. The summary, signature and enumerator code read it
        /// directly, while CreateProtocolDetails gets it as a parameter.
        /// </summary>
        private ProtocolResult _protocol;

        /// <param name="protocol">Current protocol instance.</param>
        public ProtocolResultRowProvider(ProtocolResult protocol)
        {
            // Stored as given. It is first dereferenced when the rows are enumerated, so it must
            // be non-null by then.
            _protocol = protocol;
        }

        /// <summary>
        /// Returns two-column rows, each a header-styled label cell and a typed value cell, in the
        /// order of the AddRow calls below.
        /// </summary>
        private IEnumerable<Row> CreateProtocolDetails(ProtocolResult protocol)
        {
            var settings = Objects.Application.Settings.ActiveSettings.Instance.ExportDisplay;
            // With no analyzer this is null, and the location, site and region rows then carry
            // null values.
            var eventHistory = protocol.Analyzer?.GetHistoryAtEvent(protocol.StartedDate);

            // Filled through the local AddRow closure, so the order of the calls is the order of
            // the exported rows.
            var rows = new List<Row>();

            if (settings.AnalyzerName)
            {
                AddRow(DsResources.AnalyzerName, protocol.Analyzer.AnalyzerName, CellDataType.Default);
            }
            if (settings.AnalyzerType)
            {
                AddRow(DsResources.AnalyzerType, EnumNames.GetName(protocol.Analyzer.AnalyzerTypeEnum), CellDataType.Default);
            }
            if (settings.AnalyzerSN)
            {
                AddRow(DsResources.AnalyzerSerialNumber, protocol.Analyzer.SerialNumber, CellDataType.Default);
            }
            if (settings.Location)
            {
                AddRow(DsResources.Location, eventHistory?.Location?.Description, CellDataType.Default);
            }
            if (settings.Site)
            {
                AddRow(DsResources.Site, eventHistory?.Site?.Description, CellDataType.Default);
            }
            if (settings.Region)
            {
                AddRow(DsResources.Region, eventHistory?.Region?.Description, CellDataType.Default);
            }

            // The protocol name and start date are emitted whatever the display settings are. A
            // missing start date prints as "---".
            AddRow(DsResources.ProtocolName, protocol.Name, CellDataType.Default);
            AddRow(DsResources.StartDate, DateFormatter.ToTimestamp(protocol.StartedDate, "---"), CellDataType.DateTime);
            // The end date comes from CompletedDate when set, otherwise from the last vial's
            // CompleteDate. If there is no completed date and there are no vials, no end date row
            // is written at all.
            if (protocol.CompletedDate != null)
            {
                AddRow(DsResources.EndDate, DateFormatter.ToTimestamp(protocol.CompletedDate, "---"), CellDataType.DateTime);
            }
            else if (protocol.VialResults.Count > 0)
            {
                DateTimeOffset? dt = protocol.VialResults.Last().CompleteDate;
                AddRow(DsResources.EndDate, DateFormatter.ToTimestamp(dt, "---"), CellDataType.DateTime);
            }
            AddRow(DsResources.ProtocolType, EnumNames.GetName(protocol.ProtocolTypeEnum), CellDataType.Default);
            // The operator and comment rows appear only while data guard is enabled.
            if (Objects.Application.Settings.ActiveSettings.Instance.IsDataGuardEnabled)
            {
                AddRow(DsResources.OperatorName, StringFormat.FallbackIfNull(protocol.ProtocolResultExt?.StartedBy, "---"), CellDataType.Default);
                AddRow(DsResources.Comments, StringFormat.FallbackIfNull(protocol.ProtocolResultExt?.Comments, "---"), CellDataType.Default);
            }
            AddRow(DsResources.Export_UserIsFse, StringFormat.FallbackIfNull(protocol.ProtocolResultExt?.FSERegistration, "---"), CellDataType.Default);
            AddRow(DsResources.SoftwareVersion, StringFormat.FallbackIfNull(protocol.ProtocolResultExt?.SoftwareVersion, "---"), CellDataType.Default);
            AddRow(DsResources.FirmwareVersion, StringFormat.FallbackIfNull(protocol.ProtocolResultExt?.FirmwareVersion, "---"), CellDataType.Default);
            // The sample mode is taken from the first vial only. With no vials the mode id is null
            // and the fallback "---" is passed.
            AddRow(DsResources.SampleMode, StringFormat.SampleMode(protocol.VialResults.FirstOrDefault()?.VialModeId, "---"), CellDataType.Default);

            // The conductivity reference row is considered only when at least one sample in any
            // vial has an RCond value.
            if (protocol.VialResults.Any(v => v.SampleResults.Any(s => s.RCond != null)))
            {
                // The first vial that has such a sample supplies the reference temperature.
                var refTemp = protocol.VialResults.First(v => v.SampleResults.Any(s => s.RCond != null));
                if (protocol.ProtocolResultExt != null)
                {
                    // Writes into the protocol's extension object. A null RefTemp becomes 25.0, so
                    // a vial without a reference temperature exports as 25.0 rather than "---".
                    protocol.ProtocolResultExt.CondCorrectionTemp = refTemp.RefTemp ?? 25.0M;
                }

                if (settings.CondAlgorith)
                {
                    // When ProtocolResultExt is null, the temperature passed is null and prints as
                    // "---".
                    AddRow(DsResources.Export_CondReference, NumberFormat.Temperature(protocol.ProtocolResultExt?.CondCorrectionTemp, true, "---"), CellDataType.Double);
                }
            }

            return rows;

            // A local function so that every detail row shares the same two-cell layout and
            // appends to the same list.
            void AddRow(string header, string value, CellDataType valueType)
            {
                rows.Add(new CustomRow()
                {
                    new Cell(header, CellStyle.Header),
                    new Cell(value, valueType)
                });
            }
        }

        /// <summary>
        /// Returns an empty list, heading included, when calibration results, tests and raw results
        /// are all null or empty. Otherwise each section is added only when its Show flag on the
        /// summary is set.
        /// </summary>
        private IEnumerable<Row> CreateResultSummaryRows()
        {
            var rows = new List<Row>();
            var summary = ProtocolSummaryFactory.Create(_protocol, false);
            if (!(summary.CalibrationResults?.Any() ?? false) &&
                !(summary.Tests?.Any() ?? false) &&
                !(summary.RawResults?.Any() ?? false)
                )
            {
                // Nothing to show.
                return rows;
            }

            // Two-cell row: a header-styled label and a typed value.
            void AddSummaryRow(string header, string value, CellDataType valueType)
            {
                rows.Add(new CustomRow()
                {
                    new Cell(header, CellStyle.Header),
                    new Cell(value, valueType)
                });
            }

            // One row with one cell per string. All cells are header-styled or all are
            // default-styled.
            void AddTableRow(IEnumerable<string> cells, bool isHeader)
            {
                var row = new CustomRow();
                foreach (string cell in cells)
                {
                    CellStyle style = isHeader ? CellStyle.Header : CellStyle.Default;
                    row.Add(cell, style);
                }
                rows.Add(row);
            }

            // Section heading with an empty value cell.
            AddSummaryRow(DsResources.ResultsSummary, string.Empty, CellDataType.Default);

            if (summary.ShowCalibrationResults)
            {
                if (summary.CalibrationResults?.Any() ?? false)
                {
                    // Read once so the column header row and every data row have the same number
                    // of columns.
                    bool hasPassFail = summary.ShowCalibrationRowPassFailColumn;
                    // Passing no item produces the column header row.
                    rows.Add(CreateCalibrationSummaryRow(hasPassFail));
                    foreach (var calItem in summary.CalibrationResults)
                    {
                        rows.Add(CreateCalibrationSummaryRow(hasPassFail, calItem));
                    }
                    // A blank row separates the calibration table from what follows.
                    rows.Add(Row.Empty);
                }
            }

            if (summary.ShowProtocolTests)
            {
                foreach (var test in summary.Tests)
                {
                    string sep = string.Empty;
                    if (summary.ShowTestName)
                    {
                        AddSummaryRow(test.TestName, null, CellDataType.Default);
                        // When a test name row is shown, the test's calculation and result labels
                        // are indented by four spaces beneath it. Otherwise they are not indented.
                        sep = "    ";
                    }

                    foreach (var calc in test.Calculations)
                    {
                        AddSummaryRow(sep + calc.Description, calc.Result, CellDataType.Default);
                    }
                    foreach (var rslt in test.OverallResults)
                    {
                        AddSummaryRow(sep + rslt.Description, rslt.Result, CellDataType.Default);
                    }
                    // A test's optional table is written as a header row, then its data rows, then
                    // a blank separator.
                    var table = test.TableData;
                    if (table != null)
                    {
                        AddTableRow(table.Header, true);
                        foreach (var row in table.Rows)
                        {
                            AddTableRow(row, false);
                        }
                        rows.Add(Row.Empty);
                    }
                }
            }

            if (summary.ShowRawResults)
            {
                foreach (var rslt in summary.RawResults)
                {
                    AddSummaryRow(rslt.Description, rslt.Result, CellDataType.Default);
                }
            }

            // The pass/fail and applied/rejected outcomes are each single-cell, header-styled
            // rows.
            if (summary.ShowPassFailResult)
            {
                rows.Add(new CustomRow()
                {
                    new Cell(summary.PassFail, CellStyle.Header)
                });
            }
            if (summary.ShowAppliedResult)
            {
                rows.Add(new CustomRow()
                {
                    new Cell(summary.AppliedRejected, CellStyle.Header)
                });
            }

            return rows;
        }

        /// <summary>
        /// Builds the column header row when item is null and a data row otherwise. Both run the
        /// same AddData sequence, so labels and values line up column for column. The pass/fail
        /// column is appended last, only when showPassFail is set.
        /// </summary>
        private Row CreateCalibrationSummaryRow(bool showPassFail, CalibrationSummaryDataRow item = null)
        {
            bool isHeader = item == null;
            var row = new CustomRow();
            void AddData(string header, object value, CellDataType dataType)
            {
                if (isHeader) { row.Add(header, CellStyle.Header); }
                else { row.Add(value, CellStyle.Default, dataType); }
            }

            AddData(DsResources.SampleName, item?.SampleName, CellDataType.Default);
            AddData(DsResources.Average, item?.Average, CellDataType.Default);
            AddData(DsResources.PercentDiff, item?.PercentDiff, CellDataType.Default);
            AddData(DsResources.StdDev, item?.StdDev, CellDataType.Default);
            AddData(DsResources.Rsd, item?.Rsd, CellDataType.Default);
            AddData(DsResources.Expected, item?.Expected, CellDataType.Default);
            AddData(DsResources.Adjusted, item?.Adjusted, CellDataType.Default);
            if (showPassFail)
            {
                AddData(DsResources.PassFail, item?.PassFail, CellDataType.Default);
            }
            return row;
        }

        /// <summary>
        /// Always returns at least two rows, a "Signatures" heading and a column header row,
        /// followed by one row per entry in the protocol's Signatures in their order.
        /// </summary>
        private IEnumerable<Row> CreateSignatureRows()
        {
            var rows = new List<Row>
            {
                new CustomRow() { new Cell(DsResources.Signatures, CellStyle.Header) },
                CreateSignatureRow()
            };

            foreach (var item in _protocol.Signatures)
            {
                rows.Add(CreateSignatureRow(item));
            }
            return rows;
        }

        /// <summary>
        /// Uses the same header-or-data pattern as CreateCalibrationSummaryRow: a null item yields
        /// the column labels, anything else yields that signature's values.
        /// </summary>
        private Row CreateSignatureRow(Signature item = null)
        {
            bool isHeader = item == null;
            var row = new CustomRow();
            void AddData(string header, object value, CellDataType dataType)
            {
                if (isHeader) { row.Add(header, CellStyle.Header); }
                else { row.Add(value, CellStyle.Default, dataType); }
            }

            AddData(DsResources.Timestamp, item?.Timestamp, CellDataType.Default);
            AddData(DsResources.Signature, item?.FullName, CellDataType.Default);
            AddData(DsResources.Signature_Reason, item?.Reason, CellDataType.Default);
            var settings = Objects.Application.Settings.ActiveSettings.Instance;
            // A null comment is exported as the no-comment text when FillBlankCommentLine is set,
            // and as an empty cell otherwise. For the header row this value is ignored because the
            // label is used.
            string emptyCommentText = settings.FillBlankCommentLine ? DsResources.Export_NoComment : string.Empty;
            AddData(DsResources.Comments, item?.Comment ?? emptyCommentText, CellDataType.Default);

            return row;
        }

        /// <summary>
        /// An iterator, so rows are produced lazily as the export reads them, and each new
        /// enumeration recomputes them.
        /// </summary>
        public override IEnumerator<Row> GetEnumerator()
        {
            foreach (var row in CreateProtocolDetails(_protocol))
            {
                yield return row;
            }
            yield return Row.Empty;

            var vialResults = _protocol.VialResults;
            if (vialResults.Any())
            {
                // Each flag is computed across all vials, so the vial provider uses one column set
                // for the whole grid. For example, a single sample anywhere with a TCond value is
                // enough to include the conductivity columns.
                bool hasTOC = vialResults.Any(p => p.SampleResults.Any(s => s.TOC != null));
                bool hasCond = vialResults.Any(p => p.SampleResults.Any(s => s.RCond != null || s.TCond != null));
                bool hasFlowRates = vialResults.Any(p => p.AcidFlowRate != null || p.OxidFlowRate != null);
                var vialRows = new VialResultRowProvider(vialResults, hasTOC, hasCond, hasFlowRates);
                foreach (var row in vialRows)
                {
                    yield return row;
                }
            }

            // There is no blank row between the vial rows and the summary. The only separators
            // come from within the summary itself, such as after a calibration table.
            foreach (var row in CreateResultSummaryRows())
            {
                yield return row;
            }

            yield return Row.Empty;

            foreach (var row in CreateSignatureRows())
            {
                yield return row;
            }

            // A trailing blank row ends the protocol's block in the grid.
            yield return Row.Empty;
        }
    }
}
