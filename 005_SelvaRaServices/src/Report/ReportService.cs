using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using static SelvaRa.Objects.Application.Settings.ActiveSettings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Extensions;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Report;
using SelvaRa.Services.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Report
{
    public class ReportService
    {
        /// <summary>
        /// Number the represents pairs of colors.
        /// </summary>
        private enum ChartDataType
        {
            Toc = 0,
            Ic = 1,
            Tc = 2,
            RCond = 3,
            Temp = 4,
            TCond = 5
        }

        /// <summary>
        /// Dictionary of colors used for charts.
        /// The key is the type of the data set and the value is the color string used for both the BorderColor and BackgroundColor.
        /// Example: "rgb(68, 116, 157)".
        /// </summary>
        private static Dictionary<ChartDataType, string> ChartPallet = new Dictionary<ChartDataType, string>()
        {
            {ChartDataType.Toc, "rgb(68, 116, 157)" },
            {ChartDataType.Ic, "rgb(161, 182, 201)" },
            {ChartDataType.Tc, "rgb(184, 175, 160)" },
            {ChartDataType.RCond, "rgb(197, 148, 52)" },
            {ChartDataType.Temp, "rgb(99, 172, 190)" },
            {ChartDataType.TCond, "rgb(157, 70, 224)" },
        };

        #region Analyzer Report

        /// <summary>
        /// Returns the report json object for the analyzer report given a single protocol.
        /// </summary>
        /// <param name="settings">Settings desired for the report.</param>
        /// <returns>The JSON string that represents the report, or an empty string if any erros occurred.</returns>
        public static string LoadReportJson(SelvaRa.Objects.Data.ProtocolResult pr, string summaryJson, ReportSettings settings)
        {
            try
            {
                // If LoadReportData fails it returns null. The next line then throws, and the
                // outer catch turns that into an empty string.
                ReportData data = LoadReportData(pr, settings);

                // The analyzer report is landscape only when Landscape is chosen explicitly. Auto
                // counts as portrait here, unlike the sample reports and event reports.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape;
                string json = SerializeToJson(data);

                if (!string.IsNullOrWhiteSpace(summaryJson))
                {
                    JObject parsedJson = JObject.Parse(json);
                    // The summary is attached under the "summaryData" key. It goes after
                    // serialization because ReportData has no member for it, and it must be valid
                    // JSON or the parse throws and the method returns an empty string.
                    parsedJson["summaryData"] = JObject.Parse(summaryJson);

                    return parsedJson.ToString();
                }
                else
                {
                    return json; 
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadData", e);
                return string.Empty;
            }
        }


        /// <summary>
        /// Given a protocol and settings, returns a ReportData appropriate for the analyzer type the protocol belongs to.
        /// </summary>
        /// <param name="pr">Protocol the report is for.</param>
        /// <param name="settings">Report settings to be used.</param>
        /// <returns>A newly loaded object, or null if exception occurred.</returns>
        private static ReportData LoadReportData(SelvaRa.Objects.Data.ProtocolResult pr, ReportSettings settings = null)
        {
            try
            {
                ReportData data = new ReportData(settings);
                // Fill must run before formatting, because FormatReportData reads the RawValues
                // and vial lists that Fill produces.
                data.Fill(pr);

                // This assumes settings is non-null despite the default parameter value. A null
                // throws and is caught, returning null.
                FormatReportData(data, pr.Analyzer.AnalyzerTypeEnum, settings.Display);
                // Chart data is built after formatting. It reads only the protocol's sample
                // results, not the formatted strings, so the two steps do not depend on each
                // other's output.
                LoadChartData(data, pr, settings.ChartSettings);

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadReportData", e);
                return null;
            }
        }

        /// <summary>
        /// Formats the report data for each entry, depending on the value settings the user has elected to display.
        /// </summary>
        /// <param name="data">Report to be formatted.</param>
        /// <param name="analyzerType">Type of analyzer the data is from.</param>
        /// <param name="settings">Display settings to format by.</param>
        private static void FormatReportData(ReportData data, AnalyzerType analyzerType, DisplaySettings settings)
        {
            // Each raw entry is indexed by position. For samples, [0] is the measured value and
            // [1] holds the LOD type as a number. For vials, [0] is the average, [1] the standard
            // deviation and [2] the RSD.
            foreach (VialData vial in data.ProtocolData.Vials)
            {
                foreach (SampleData sample in vial.Samples)
                {
                    // A value is added only when the sample has that data type and the user
                    // enabled it. The order TOC, IC, TC, RCond, Temp, TCond fixes the column order
                    // and must match the header order produced elsewhere for this report.
                    if (sample.RawValues.ContainsKey(VialDataType.TOC) && settings.Toc)
                    {
                        // The LOD flag is stored as a numeric value, so it is cast to short and
                        // then to LodDataType. A null in [1] throws InvalidOperationException from
                        // .Value.
                        sample.Values.Add(NumberFormat.TocLod(sample.RawValues[VialDataType.TOC][0], analyzerType, (LodDataType)(short)sample.RawValues[VialDataType.TOC][1].Value));
                    }

                    if (sample.RawValues.ContainsKey(VialDataType.IC) && settings.Ic)
                    {
                        sample.Values.Add(NumberFormat.IC(sample.RawValues[VialDataType.IC][0]));
                    }

                    if (sample.RawValues.ContainsKey(VialDataType.TC) && settings.Tc)
                    {
                        sample.Values.Add(NumberFormat.TC(sample.RawValues[VialDataType.TC][0]));
                    }

                    if (sample.RawValues.ContainsKey(VialDataType.RCond) && settings.RCond)
                    {
                        sample.Values.Add(NumberFormat.RCondLod(sample.RawValues[VialDataType.RCond][0], analyzerType, (LodDataType)(short)sample.RawValues[VialDataType.RCond][1].Value));
                    }

                    if (sample.RawValues.ContainsKey(VialDataType.Temp) && settings.Temp)
                    {
                        sample.Values.Add(NumberFormat.Temperature(sample.RawValues[VialDataType.Temp][0]));
                    }

                    if (sample.RawValues.ContainsKey(VialDataType.TCond) && settings.TCond)
                    {
                        sample.Values.Add(NumberFormat.TCondLod(sample.RawValues[VialDataType.TCond][0], analyzerType, (LodDataType)(short)sample.RawValues[VialDataType.TCond][1].Value));
                    }

                    // Padding with empty strings keeps every row the same width as the vial's
                    // header row when fewer value columns are shown than the table has.
                    for (int i = 0; i < vial.NumBlankColumns; i++)
                    {
                        sample.Values.Add("");
                    }
                }

                // Vial statistics are emitted only for the data families the vial reports. Within
                // a family, each enabled setting appends one avg, one std and one RSD cell, so the
                // three lists stay the same length.
                if (vial.HasTocData)
                {
                    if (settings.Toc)
                    {
                        // Only the TOC average goes through LOD formatting. Its standard deviation
                        // uses the non-LOD formatter, and every RSD is formatted as a percent.
                        vial.AvgValues.Add(NumberFormat.TocLod(vial.RawValues[VialDataType.TOC][0], vial.AnalyzerType));
                        vial.StdValues.Add(NumberFormat.TocNoLod(vial.RawValues[VialDataType.TOC][1]));
                        vial.RsdValues.Add(NumberFormat.Percent(vial.RawValues[VialDataType.TOC][2]));
                    }

                    if (settings.Ic)
                    {
                        vial.AvgValues.Add(NumberFormat.IC(vial.RawValues[VialDataType.IC][0]));
                        vial.StdValues.Add(NumberFormat.IC(vial.RawValues[VialDataType.IC][1]));
                        vial.RsdValues.Add(NumberFormat.Percent(vial.RawValues[VialDataType.IC][2]));
                    }

                    if (settings.Tc)
                    {
                        vial.AvgValues.Add(NumberFormat.TC(vial.RawValues[VialDataType.TC][0]));
                        vial.StdValues.Add(NumberFormat.TC(vial.RawValues[VialDataType.TC][1]));
                        vial.RsdValues.Add(NumberFormat.Percent(vial.RawValues[VialDataType.TC][2]));
                    }
                }

                if (vial.HasCondData)
                {
                    if (settings.RCond)
                    {
                        vial.AvgValues.Add(NumberFormat.Conductivity(vial.RawValues[VialDataType.RCond][0]));
                        vial.StdValues.Add(NumberFormat.Conductivity(vial.RawValues[VialDataType.RCond][1]));
                        vial.RsdValues.Add(NumberFormat.Percent(vial.RawValues[VialDataType.RCond][2]));
                    }

                    if (settings.Temp)
                    {
                        vial.AvgValues.Add(NumberFormat.Temperature(vial.RawValues[VialDataType.Temp][0]));
                        // Temperature standard deviation has its own formatter, separate from the
                        // temperature average.
                        vial.StdValues.Add(NumberFormat.TemperatureStdDev(vial.RawValues[VialDataType.Temp][1]));
                        vial.RsdValues.Add(NumberFormat.Percent(vial.RawValues[VialDataType.Temp][2]));
                    }

                    if (settings.TCond)
                    {
                        vial.AvgValues.Add(NumberFormat.Conductivity(vial.RawValues[VialDataType.TCond][0]));
                        vial.StdValues.Add(NumberFormat.Conductivity(vial.RawValues[VialDataType.TCond][1]));
                        vial.RsdValues.Add(NumberFormat.Percent(vial.RawValues[VialDataType.TCond][2]));
                    }
                }

                // Each statistics row gets the same blank padding as the sample rows, so the
                // averages line up with the sample columns.
                for (int i = 0; i < vial.NumBlankColumns; i++)
                {
                    vial.AvgValues.Add("");
                    vial.StdValues.Add("");
                    vial.RsdValues.Add("");
                }
            }
        }

        #endregion

        #region Sample Report

        /// <summary>
        /// Returns the report json object for a sample list report.
        /// </summary>
        /// <param name="samples">Sample results to include in the report.</param>
        /// <param name="settings">Settings desired for the report.</param>
        /// <returns>The JSON string that represents the report, or an empty string if any erros occurred.</returns>
        public static string LoadSamplesReportJson(IEnumerable<SampleResult> samples, ReportSettings settings)
        {
            try
            {
                SamplesReportData data = LoadSamplesReportData(samples, settings);

                // In Auto mode the sample list turns landscape only when more than 10 columns are
                // shown. With 11 headers it is landscape, with 10 it is portrait.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || (settings.PrintOrientation == PrintOrientation.BestFit && data.TableHeaders.Count > 10);

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadSamplesReportJson", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Loads and processes sample data with the supplied settings
        /// </summary>
        /// <param name="samples">Sample results to include in the report.</param>
        /// <param name="settings">Settings desired for the report.</param>
        /// <returns>A sample report data object</returns>
        public static SamplesReportData LoadSamplesChartData(IEnumerable<SampleResult> samples, GraphSettings settings, List<string> filters)
        {
            try
            {
                // The chart-only report uses ReportSettingsType.Print settings that carry nothing
                // but the applied filters. The table-formatting path is skipped entirely.
                SamplesReportData data = new SamplesReportData(new ReportSettings(ReportSettingsType.Print) { AppliedFilters = filters });
                data.FillHeaderFooter(samples);
                // Samples are attached after the charts are built, and the chart step does not
                // read data.Samples.
                LoadChartData(data, samples, settings);

                data.Samples = samples;
                data.IsScrollable = true; // We want to display chart data only report in horizontally scrollalbe style
                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadSamplesChartJson", e);
                return null;
            }
        }

        /// <summary>
        /// Loads a sample list chart into json object.
        /// </summary>
        /// <param name="pages">Valid graph pages to display.</param>
        /// <param name="settings">Settings desired for the report.</param>
        /// <param name="type">Type of report to load.</param>
        /// <returns>The JSON string that represents the sample list chart, or an empty string if any erros occurred.</returns>
        public static string LoadPagedSamplesChartJson(List<List<SampleResult>> pages, GraphSettings settings, ReportSettingsType type, List<string> filters)
        {
            try
            {
                // Create a fake list of only first and last of ALL pages so we can get min and max date. If we provide pages individually, the chart sets the name to "from... to..." 
                // where both dates are the same. We have to provide the start date of the first page and end date of the last page to make sure we get the sense of range right.
                SampleResult minDate = pages.FirstOrDefault()?.FirstOrDefault();
                SampleResult maxDate = pages.LastOrDefault()?.LastOrDefault();

                SamplesReportData data = new SamplesReportData(new ReportSettings(type) { AppliedFilters = filters });
                data.FillHeaderFooter(new List<SampleResult>() { minDate, maxDate });

                // Each page appends its own set of charts to data.ChartData. The result holds the
                // charts of every page, in page order, inside one report.
                foreach (List<SampleResult> page in pages)
                {
                    LoadChartData(data, page, settings);
                }

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadPagedSamplesChartJson", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Given a list of sample results, groups samples into pages.
        /// </summary>
        /// <param name="items">List of sample results.</param>
        /// <param name="settings">Chart settings.</param>
        /// <returns>A multidimensional list of SampleResults divided into pages.</returns>
        public static List<List<SampleResult>> CreatePagedSamples(IEnumerable<SampleResult> items, GraphSettings settings)
        {
            // Samples are sorted by time first, so every page keeps chronological order and the
            // Min and Max below match the first and last entries.
            List<SampleResult> samples = items.OrderBy(x => x.Timestamp).ToList();
            List<List<SampleResult>> pages = new List<List<SampleResult>>();

            if (samples.Count() > 0)
            {
                // An explicit start or end from the settings overrides the sample range. Samples
                // outside [start, end] never reach a page.
                DateTimeOffset startTime = settings.StartTime ?? samples.Min(x => x.Timestamp);
                DateTimeOffset endTime = settings.EndTime ?? samples.Max(x => x.Timestamp);

                // make sure we use utc for our calcualtions
                startTime = startTime.UtcDateTime;
                // Paging is done in UTC. DateTimeOffset comparisons use the instant, not the
                // offset, so the conversion does not change which samples match.
                endTime = endTime.UtcDateTime;

                int count = 0;

                // Take the format of the time interval and create a time period that is pagable by that format.
                (ChartPeriodType? Type, int? Count) interval = GetXAxisIntervalInfo(settings.ChartIntervalType);

                // When the interval has no paging period, everything from start to end goes into a
                // single page (the else branch).
                if (interval.Type.HasValue && interval.Count.HasValue)
                {
                    // Example: start 00:00, end 10:00, with a 4-hour period. The windows are
                    // [00:00, 04:00], [04:00, 08:00] and [08:00, 12:00]. The last window may
                    // extend past the end time. When start equals end, one window still runs.
                    DateTimeOffset curr = startTime;
                    while (curr < endTime || (count == 0 && curr == endTime))
                    {
                        DateTimeOffset? next = AddPeriod(curr, interval.Type.Value, interval.Count.Value);

                        if(next == null)
                        {
                            throw new Exception("Null period when adding periods!");
                        }

                        // Both bounds are inclusive. A sample stamped exactly on a boundary lands
                        // in two consecutive pages.
                        IEnumerable<SampleResult> lst = samples.Where(s => s.Timestamp >= curr && s.Timestamp <= next);

                        // Periods with no samples produce no page, so the page count can be
                        // smaller than the number of periods walked.
                        if (lst.Count() > 0)
                        {
                            pages.Add(lst.ToList());
                        }
                        //Looping to next period
                        curr = next.Value;

                        // The loop stops with an exception after about 100000 periods. For
                        // example, many years of data walked in 1-hour steps would exceed it.
                        if (count++ > 100000)
                        {
                            throw new Exception("Loop exceeded max iterations");
                        }
                    }
                }
                else // Create no paging, only one page, if non of the intervals matches
                {
                    pages.Add(samples.Where(x => x.Timestamp >= startTime && x.Timestamp <= endTime).ToList());
                }
            }

            return pages;
        }

        /// <summary>
        /// Adds the given period to a provided datetime.
        /// </summary>
        /// <param name="date">Base date.</param>
        /// <param name="type">Type of period.</param>
        /// <param name="count">Number of periods to add.</param>
        /// <returns></returns>
        public static DateTimeOffset? AddPeriod(DateTimeOffset date, ChartPeriodType type, int count)
        {
            // Week is 7 days. Month and Year use calendar arithmetic, so a month added to Jan 31
            // gives the last day of February. Unknown period types return null, and the paging
            // loop treats that as an error.
            switch (type)
            {
                case ChartPeriodType.Hour:
                    return date.AddHours(count);
                case ChartPeriodType.Day:
                    return date.AddDays(count);
                case ChartPeriodType.Week:
                    return date.AddDays(7 * count);
                case ChartPeriodType.Month:
                    return date.AddMonths(count);
                case ChartPeriodType.Year:
                    return date.AddYears(count);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Given protocol, returns a SampleListReportData.
        /// </summary>
        /// <param name="samples">Samples results to add to the report.</param>
        /// <param name="settings">Report settings to be used.</param>
        /// <returns>A newly loaded object, or null if exception occurred.</returns>
        private static SamplesReportData LoadSamplesReportData(IEnumerable<SampleResult> samples, ReportSettings settings)
        {
            try
            {
                SamplesReportData data = new SamplesReportData(settings);
                // Fill creates the Records that FormatSampleData walks, so it must run first.
                data.Fill(samples);

                FormatSampleData(data, settings);
                // The sample list chart uses default graph settings, not the user's chart
                // settings.
                LoadChartData(data, samples, new GraphSettings());

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadSamplesReportData", e);
                return null;
            }
        }

        /// <summary>
        /// Formats the report data for each entry, depending on the value settings the user has elected to display.
        /// </summary>
        /// <param name="data">Report to be formatted.</param>
        /// <param name="settings">Display settings to format by.</param>
        private static void FormatSampleData(SamplesReportData data, ReportSettings settings)
        {
            // The headers and the per-record values are built from the same Display flags in the
            // same order. Any column added here must also be added to CreateTableHeaders at the
            // matching position, or the cells shift under the wrong headers.
            List<SampleReportColumnType> headers = CreateTableHeaders(settings);
            data.TableHeaders.AddRange(headers.Select(x => StringFormat.ToLocalized(x.Description())));

            foreach (SampleHistoryDataRecord record in data.Records)
            {
                // Rejected repeats are dropped entirely unless RejectedReps is on. When it is on,
                // they are kept and marked with " X" on the repeat number.
                if (!settings.Display.RejectedReps && record.SampleResult.IsReject == true) { continue; }

                List<string> firstRow = new List<string>();
                List<string> protocolValues = new List<string>();
                List<string> secondRowStrings = new List<string>();

                firstRow.Add(DateFormatter.ToTimestamp(record.SampleResult.Timestamp));

                string sampleName = record.SampleResult.VialResult?.SampleName;

                string sampleType = "";
                if (record.SampleResult.VialResult != null)
                {
                    sampleType = ((SampleType)record.SampleResult.VialResult.SampleTypeId).GetName();
                }

                if (settings.Display.SampleName && settings.Display.SampleType)
                {
                    // With both name and type shown, they share one cell, e.g. "Rinse (Standard)".
                    // A null name yields " (type)".
                    firstRow.Add(sampleName + " (" + sampleType + ")");
                }
                else if (settings.Display.SampleName)
                {
                    firstRow.Add(sampleName ?? "");
                }
                else if (settings.Display.SampleType)
                {
                    firstRow.Add(sampleType ?? "");
                }

                if (settings.Display.LotNumber)
                {
                    // This dereferences VialResult without a null check, unlike the lines around
                    // it.
                    firstRow.Add((StringFormat.FallbackIfNull(record.SampleResult.VialResult.LotNumber)) ?? "");
                }

                string repeatColumn = record.SampleResult.RepeatNum.ToString();
                if (settings.Display.RejectedReps && record.SampleResult.IsReject == true)
                {
                    repeatColumn += " X";
                }
                firstRow.Add(repeatColumn);

                // The cast of the nullable value to AnalyzerType throws InvalidOperationException
                // when VialResult is null.
                AnalyzerType analyzerType = (AnalyzerType)record.SampleResult.VialResult?.AnalyzerType;
                string machineType = analyzerType.GetName();
                string serialNum = record.SampleResult.VialResult?.Analyzer?.SerialNumber;
                // The analyzer history is looked up at the sample's timestamp, so location, site
                // and region reflect where the analyzer was when the sample was taken.
                AnalyzerHistory aHist = record.SampleResult.VialResult?.Analyzer?.GetHistoryAtEvent(record.SampleResult.Timestamp);

                if (settings.Display.AnalyzerType && settings.Display.AnalyzerSN)
                {
                    protocolValues.Add(machineType + " | " + serialNum);
                }
                else if (settings.Display.AnalyzerType)
                {
                    protocolValues.Add(machineType ?? "");
                }
                else if (settings.Display.AnalyzerSN)
                {
                    protocolValues.Add(serialNum ?? "");
                }

                if (settings.Display.SampleResultMode)
                {
                    protocolValues.Add((StringFormat.SampleMode(record.SampleResult.VialResult.VialModeId)));
                }

                List<string> sampleValues = new List<string>();

                // For TocValues the outer index is 0 = TOC, 1 = IC, 2 = TC. For CondValues it is 0
                // = RCond, 1 = Temp, 2 = TCond, 3 = Res, 4 = TRes. The inner [0] is the value and
                // [1] the LOD flag.
                if (settings.Display.Toc)
                {
                    sampleValues.Add(NumberFormat.TocLod(record.TocValues[0][0], analyzerType, (LodDataType)(short)record.TocValues[0][1].Value));
                }

                if (settings.Display.Ic)
                {
                    sampleValues.Add(NumberFormat.IC(record.TocValues[1][0]));
                }

                if (settings.Display.Tc)
                {
                    sampleValues.Add(NumberFormat.TC(record.TocValues[2][0]));
                }

                if (settings.Display.RCond)
                {
                    sampleValues.Add(NumberFormat.RCondLod(record.CondValues[0][0], analyzerType, (LodDataType)(short)record.CondValues[0][1].Value));
                }

                if (settings.Display.Res)
                {
                    sampleValues.Add(NumberFormat.Res(record.CondValues[3][0]));
                }

                if (settings.Display.Temp)
                {
                    sampleValues.Add(NumberFormat.Temperature(record.CondValues[1][0]));
                }

                if (settings.Display.TCond)
                {
                    sampleValues.Add(NumberFormat.TCondLod(record.CondValues[2][0], analyzerType, (LodDataType)(short)record.CondValues[2][1].Value));
                }

                if (settings.Display.TRes)
                {
                    sampleValues.Add(NumberFormat.Res(record.CondValues[4][0]));
                }

                if (settings.Display.AnalyzerName)
                {
                    secondRowStrings.Add(DsResources.AnalyzerName + ":");
                    secondRowStrings.Add(StringFormat.FallbackIfNull(record.SampleResult.VialResult?.Analyzer?.AnalyzerName) ?? "");
                }

                if (settings.Display.SampleResultProtocol)
                {
                    secondRowStrings.Add(DsResources.ProtocolName + ":");
                    secondRowStrings.Add(StringFormat.FallbackIfNull(record.SampleResult.VialResult?.ProtocolResult?.Name) ?? "");
                }

                if (settings.Display.Location)
                {
                    secondRowStrings.Add(DsResources.Location + ":");
                    secondRowStrings.Add(StringFormat.FallbackIfNull(aHist?.Location?.Description) ?? "");
                }

                if (settings.Display.Site)
                {
                    secondRowStrings.Add(DsResources.Site + ":");
                    secondRowStrings.Add(StringFormat.FallbackIfNull(aHist?.Site?.Description) ?? "");
                }

                if (settings.Display.Region)
                {
                    secondRowStrings.Add(DsResources.Region + ":");
                    secondRowStrings.Add(StringFormat.FallbackIfNull(aHist?.Region?.Description) ?? "");
                }

                if (settings.Display.CondAlgorith)
                {
                    secondRowStrings.Add(DsResources.CondAlgorithm + ":");
                    // Casting to Enum boxes the nullable value. A null VialResult gives a null
                    // Enum, and GetName is then called on null.
                    secondRowStrings.Add(((Enum)record.SampleResult.VialResult?.CondAlgorithmEnum).GetName());

                    // The linear coefficient is shown only for the LinearInterpolation algorithm,
                    // and it is formatted as a percent.
                    if (record.SampleResult.VialResult?.CondAlgorithmEnum == VialCondAlgorithm.Linear)
                    {
                        string coef = NumberFormat.Percent(record.SampleResult.VialResult?.CondLinearCoefficient);

                        secondRowStrings.Add(DsResources.Export_LinearCoefficient + ": ");
                        secondRowStrings.Add(coef);
                    }
                }

                if (settings.Display.FlushTime)
                {
                    secondRowStrings.Add(DsResources.FlushTime + ":");

                    int slowFlush;
                    // A missing slow flush time counts as 0. A missing fast flush time still makes
                    // the sum null, which is passed to the formatter as is.
                    slowFlush = (record.SampleResult.VialResult?.SlowFlushTime) ?? 0;

                    secondRowStrings.Add(NumberFormat.FlushTime(record.SampleResult.VialResult?.FastFlushTime + slowFlush));
                }

                // The cell order is first-row cells, then measurement values, then analyzer and
                // mode cells. This matches the header order of DateTime, Name, Lot, Repeat, data
                // columns, Analyzer, SampleMode.
                record.Values.AddRange(firstRow);
                record.Values.AddRange(sampleValues);
                record.Values.AddRange(protocolValues);

                // The second row is shown only when at least one label/value pair was added. Its
                // entries alternate label and value.
                record.ShowSecondRow = secondRowStrings.Count > 0;
                record.SecondRow.AddRange(secondRowStrings);
            }

            // The CSS column indices come from the same header list, so the styling follows
            // whichever columns are enabled.
            data.Settings.Css = CreateSampleCss(headers);
        }


        /// <summary>
        /// Creates the style sheet for single sample or simple report.
        /// </summary>
        /// <param name="headers">Report table headers.</param>
        /// <returns>A css style sheet.</returns>
        private static string CreateSampleCss(List<SampleReportColumnType> headers)
        {
            List<string> styles = new List<string>();

            // Example with Name, LotNumber and three data columns: Name is column 2, Lot column 3,
            // Repeat column 4, data columns 5 to 7, and Analyzer column 8.
            int startIndex = 2;

            if (headers.Exists(x => x == SampleReportColumnType.Sample))
            {
                styles.Add($".table thead th:nth-child({startIndex}), .table tbody td:nth-child({startIndex}) {{ overflow-wrap: break-word; white-space: normal; max-width: 120px; width: 120px; min-width: 120px; }}");
                styles.Add($".table tbody td:nth-child({startIndex}) {{ padding-left: 4px; padding-right: 4px; }}");
            }

            if (headers.Exists(x => x == SampleReportColumnType.LotNumber))
            {
                startIndex++;
                styles.Add($".table thead th:nth-child({startIndex}), .table tbody td:nth-child({startIndex}) {{ overflow-wrap: break-word; white-space: normal; }}");
                styles.Add($".table tbody td:nth-child({startIndex}) {{ padding-left: 4px; padding-right: 4px; }}");
            }

            // The Repeat column is always present, so it always takes the next index, and its
            // cells get no horizontal padding.
            startIndex++;
            styles.Add($".table thead th:nth-child({startIndex}), .table tbody td:nth-child({startIndex}) {{ overflow-wrap: break-word; white-space: normal; }}");
            styles.Add($".table tbody td:nth-child({startIndex}) {{ padding-left: 0px; padding-right: 0px; }}");

            startIndex++;
            List<SampleReportColumnType> dataTypes = new List<SampleReportColumnType>()
            {
                SampleReportColumnType.TOC,
                SampleReportColumnType.IC,
                SampleReportColumnType.TC,
                SampleReportColumnType.RCond,
                SampleReportColumnType.Res,
                SampleReportColumnType.Temp,
                SampleReportColumnType.TCond,
                SampleReportColumnType.TRes
            };

            // Only measurement columns count toward the no-wrap range. Example: Toc, Ic and RCond
            // starting at 5 give the range 5 to 7.
            int dataHeadersCount = headers.Count(x => dataTypes.Contains(x));
            int finalIndex = startIndex + dataHeadersCount - 1;

            if (dataHeadersCount > 0)
            {
                styles.Add($".table thead th:nth-child(n+{startIndex}):nth-child(-n+{finalIndex}) {{ white-space: nowrap; }}");
                styles.Add($".table tbody td:nth-child(n+{startIndex}):nth-child(-n+{finalIndex}) {{ white-space: nowrap; padding-left: 8px; padding-right: 8px; }}");
            }

            // When there are no data columns, finalIndex is startIndex - 1, so the Analyzer column
            // takes the same index the data range would have started at.
            startIndex = finalIndex + 1;

            // Analyzer is after data headers, if it exists.
            if (headers.Exists(x => x == SampleReportColumnType.Analyzer))
            {
                styles.Add($".table thead th:nth-child({startIndex}), .table tbody td:nth-child({startIndex}) {{ overflow-wrap: break-word; white-space: normal; }}");
                styles.Add($".table tbody td:nth-child({startIndex}) {{ padding-left: 5px; padding-right: 0px; }}");
            }

            return string.Join(Environment.NewLine, styles);
        }

        /// <summary>
        /// Creates the table headers for sample list and simple report.
        /// </summary>
        /// <param name="settings">Report settings to use.</param>
        /// <returns>List of html table headers.</returns>
        private static List<SampleReportColumnType> CreateTableHeaders(ReportSettings settings)
        {
            List<SampleReportColumnType> headers = new List<SampleReportColumnType>();

            headers.Add(SampleReportColumnType.TimeStamp);
            if (settings.Display.SampleName || settings.Display.SampleType)
            {
                headers.Add(SampleReportColumnType.Sample);
            }
            if (settings.Display.LotNumber)
            {
                headers.Add(SampleReportColumnType.LotNumber);
            }

            headers.Add(SampleReportColumnType.RepNumber);

            if (settings.Display.Toc)
            {
                headers.Add(SampleReportColumnType.TOC);
            }

            if (settings.Display.Ic)
            {
                headers.Add(SampleReportColumnType.IC);
            }

            if (settings.Display.Tc)
            {
                headers.Add(SampleReportColumnType.TC);
            }

            if (settings.Display.RCond)
            {
                headers.Add(SampleReportColumnType.RCond);
            }

            if (settings.Display.Res)
            {
                headers.Add(SampleReportColumnType.Res);
            }

            if (settings.Display.Temp)
            {
                headers.Add(SampleReportColumnType.Temp);
            }

            if (settings.Display.TCond)
            {
                headers.Add(SampleReportColumnType.TCond);
            }

            if (settings.Display.TRes)
            {
                headers.Add(SampleReportColumnType.TRes);
            }

            if (settings.Display.AnalyzerType || settings.Display.AnalyzerSN)
            {
                headers.Add(SampleReportColumnType.Analyzer);
            }

            if (settings.Display.SampleResultMode)
            {
                headers.Add(SampleReportColumnType.SampleMode);
            }

            return headers;
        }


        /// <summary>
        /// Creates the table headers for multi analyzer sample list report.
        /// </summary>
        /// <param name="settings">Report settings to use.</param>
        /// <returns>List of html table headers.</returns>
        private static List<SampleReportColumnType> CreateReportTableHeaders(ReportSettings settings)
        {
            List<SampleReportColumnType> headers = new List<SampleReportColumnType>();

            headers.Add(SampleReportColumnType.TimeStamp);
            if (settings.Display.SampleName || settings.Display.SampleType)
            {
                headers.Add(SampleReportColumnType.Sample);
            }
            if (settings.Display.LotNumber)
            {
                headers.Add(SampleReportColumnType.LotNumber);
            }

            headers.Add(SampleReportColumnType.RepNumber);

            if (settings.Display.Toc)
            {
                headers.Add(SampleReportColumnType.TOC);
            }

            if (settings.Display.Ic)
            {
                headers.Add(SampleReportColumnType.IC);
            }

            if (settings.Display.Tc)
            {
                headers.Add(SampleReportColumnType.TC);
            }

            if (settings.Display.RCond)
            {
                headers.Add(SampleReportColumnType.RCond);
            }

            if (settings.Display.Res)
            {
                headers.Add(SampleReportColumnType.Res);
            }

            if (settings.Display.Temp)
            {
                headers.Add(SampleReportColumnType.Temp);
            }

            if (settings.Display.TCond)
            {
                headers.Add(SampleReportColumnType.TCond);
            }

            if (settings.Display.TRes)
            {
                headers.Add(SampleReportColumnType.TRes);
            }

            if (settings.Display.SampleResultProtocol)
            {
                headers.Add(SampleReportColumnType.Protocol);
            }

            if (settings.Display.SampleResultMode)
            {
                headers.Add(SampleReportColumnType.SampleMode);
            }

            if (settings.Display.CondAlgorith)
            {
                headers.Add(SampleReportColumnType.CondAlg);
            }

            if (settings.Display.FlushTime)
            {
                headers.Add(SampleReportColumnType.FlushTime);
            }

            return headers;
        }

        #endregion

        #region Sample Result Report

        /// <summary>
        /// Returns the report json object for a sample result report.
        /// </summary>
        /// <param name="samples">Sample results to include in the report.</param>
        /// <param name="settings">Settings desired for the report.</param>
        /// <returns>The JSON string that represents the report, or an empty string if any erros occurred.</returns>
        public static string LoadSampleResultReportJson(SampleResultReport sampleResultReport, ReportSettings settings)
        {
            try
            {
                SampleResultReportData data = LoadSampleResultReportData(sampleResultReport, settings);

                // Same Auto rule as the sample list: landscape only when more than 10 columns are
                // shown.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || (settings.PrintOrientation == PrintOrientation.BestFit && data.TableHeaders.Count > 10);

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadSampleResultReportJson", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Given protocol, returns a SampleResultReportData.
        /// </summary>
        /// <param name="samples">Samples results to add to the report.</param>
        /// <param name="settings">Report settings to be used.</param>
        /// <returns>A newly loaded object, or null if exception occurred.</returns>
        private static SampleResultReportData LoadSampleResultReportData(SampleResultReport sampleResultReport, ReportSettings settings)
        {
            try
            {
                SampleResultReportData data = new SampleResultReportData(settings);

                data.Fill(sampleResultReport);

                FormatSampleResultReportData(data, settings);
                // The chart is built from data.Samples, which Fill populates, so Fill must run
                // before this line.
                LoadChartData(data, data.Samples, new GraphSettings());

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadSampleResultReportData", e);
                return null;
            }
        }

        /// <summary>
        /// Formats the report data for each entry, depending on the value settings the user has elected to display.
        /// </summary>
        /// <param name="data">Report to be formatted.</param>
        /// <param name="settings">Display settings to format by.</param>
        private static void FormatSampleResultReportData(SampleResultReportData data, ReportSettings settings)
        {
            // This uses the multi-analyzer header set, so the CSS built from it never gets the
            // Analyzer column rule.
            List<SampleReportColumnType> headers = CreateReportTableHeaders(settings);

            data.TableHeaders.AddRange(headers.Select(x => StringFormat.ToLocalized(x.Description())));

            foreach (SampleHistoryReportAnalyzerRecord analyzerRecord in data.AnalyzerRecords)
            {
                List<string> analyzerHeaders = new List<string>();

                // Analyzer-level details come from the group's first record. A group with no
                // records makes firstRecord null, and the next line throws.
                SampleHistoryReportDataRecord firstRecord = analyzerRecord.Records.FirstOrDefault();
                AnalyzerHistory aHist = firstRecord.SampleResult.VialResult?.Analyzer?.GetHistoryAtEvent(firstRecord.SampleResult.Timestamp);

                AnalyzerType analyzerType = (AnalyzerType)firstRecord.SampleResult.VialResult?.AnalyzerType;
                string machineType = analyzerType.GetName();
                string serialNum = firstRecord.SampleResult.VialResult?.Analyzer?.SerialNumber;

                // The analyzer type and serial number are always shown in the group header,
                // whatever the display flags say.
                analyzerHeaders.Add(DsResources.Analyzer + ": " + machineType + " | " + serialNum);
                
                if (settings.Display.AnalyzerName)
                {
                    analyzerHeaders.Add(DsResources.AnalyzerName + ": " + StringFormat.FallbackIfNull(firstRecord.SampleResult.VialResult?.Analyzer?.AnalyzerName));
                }
                if (settings.Display.Location)
                {
                    analyzerHeaders.Add(DsResources.Location + ": " + StringFormat.FallbackIfNull(aHist?.Location?.Description));
                }
                if (settings.Display.Site)
                {
                    analyzerHeaders.Add(DsResources.Site + ": " + StringFormat.FallbackIfNull(aHist?.Site?.Description));
                }
                if (settings.Display.Region)
                {
                    analyzerHeaders.Add(DsResources.Region + ": " + StringFormat.FallbackIfNull(aHist?.Region?.Description));
                }

                analyzerRecord.AnalyzerHeaders.AddRange(analyzerHeaders);

                foreach (SampleHistoryReportDataRecord record in analyzerRecord.Records)
                {
                    // Rejected repeats are filtered per record after the group header is built, so
                    // a group whose records are all rejected still gets a header.
                    if (!settings.Display.RejectedReps && record.SampleResult.IsReject == true) { continue; }

                    List<string> firstRow = new List<string>();
                    List<string> protocolValues = new List<string>();

                    firstRow.Add(DateFormatter.ToTimestamp(record.SampleResult.Timestamp));

                    string sampleName = record.SampleResult.VialResult?.SampleName;

                    string sampleType = "";
                    if (record.SampleResult.VialResult != null)
                    {
                        sampleType = ((SampleType)record.SampleResult.VialResult.SampleTypeId).GetName();
                    }

                    if (settings.Display.SampleName && settings.Display.SampleType)
                    {
                        firstRow.Add(sampleName + " (" + sampleType + ")");
                    }
                    else if (settings.Display.SampleName)
                    {
                        firstRow.Add(sampleName ?? "");
                    }
                    else if (settings.Display.SampleType)
                    {
                        firstRow.Add(sampleType ?? "");
                    }

                    if (settings.Display.LotNumber)
                    {
                        firstRow.Add((StringFormat.FallbackIfNull(record.SampleResult.VialResult.LotNumber)) ?? "");
                    }

                    string repeatColumn = record.SampleResult.RepeatNum.ToString();
                    if (settings.Display.RejectedReps && record.SampleResult.IsReject == true)
                    {
                        repeatColumn += " X";
                    }
                    firstRow.Add(repeatColumn);

                    List<string> sampleValues = new List<string>();

                    if (settings.Display.Toc)
                    {
                        sampleValues.Add(NumberFormat.TocLod(record.TocValues[0][0], analyzerType, (LodDataType)(short)record.TocValues[0][1].Value));
                    }

                    if (settings.Display.Ic)
                    {
                        sampleValues.Add(NumberFormat.IC(record.TocValues[1][0]));
                    }

                    if (settings.Display.Tc)
                    {
                        sampleValues.Add(NumberFormat.TC(record.TocValues[2][0]));
                    }

                    if (settings.Display.RCond)
                    {
                        sampleValues.Add(NumberFormat.RCondLod(record.CondValues[0][0], analyzerType, (LodDataType)(short)record.CondValues[0][1].Value));
                    }

                    if (settings.Display.Res)
                    {
                        sampleValues.Add(NumberFormat.Res(record.CondValues[3][0]));
                    }

                    if (settings.Display.Temp)
                    {
                        sampleValues.Add(NumberFormat.Temperature(record.CondValues[1][0]));
                    }

                    if (settings.Display.TCond)
                    {
                        sampleValues.Add(NumberFormat.TCondLod(record.CondValues[2][0], analyzerType, (LodDataType)(short)record.CondValues[2][1].Value));
                    }

                    if (settings.Display.TRes)
                    {
                        sampleValues.Add(NumberFormat.Res(record.CondValues[4][0]));
                    }

                    // The protocol, mode, algorithm and flush cells are appended in the same order
                    // as the trailing headers from CreateReportTableHeaders.
                    if (settings.Display.SampleResultProtocol)
                    {
                        protocolValues.Add((StringFormat.FallbackIfNull(record.SampleResult.VialResult?.ProtocolResult?.Name)) ?? "");
                    }

                    if (settings.Display.SampleResultMode)
                    {
                        protocolValues.Add((StringFormat.SampleMode(record.SampleResult.VialResult?.VialModeId)) ?? "");
                    }

                    if (settings.Display.CondAlgorith)
                    {
                        protocolValues.Add(((Enum)record.SampleResult.VialResult?.CondAlgorithmEnum).GetName());
                    }

                    if (settings.Display.FlushTime)
                    {
                        int slowFlush;
                        slowFlush = (record.SampleResult.VialResult?.SlowFlushTime) ?? 0;
                        protocolValues.Add(NumberFormat.FlushTime(record.SampleResult.VialResult?.FastFlushTime + slowFlush));
                    }

                    record.Values.AddRange(firstRow);
                    record.Values.AddRange(sampleValues);
                    record.Values.AddRange(protocolValues);
                }
            }

            data.Settings.Css = CreateSampleCss(headers);
        }

        #endregion

        #region Chart Report

        /// <summary>
        /// Loads json data to be used by charts.
        /// </summary>
        /// <param name="protocolResultId">Id of protocol to load.</param>
        /// <param name="sourceType">Data source to use. (Local or Backup)</param>
        /// <returns>A json string to load the chart, or an empty string if an error occurred.</returns>
        public static string LoadStandardChartJson(int protocolResultId, GraphSettings settings, DataSourceType sourceType = DataSourceType.HvdsDb)
        {
            try
            {
                ProtocolDataService dataService = new ProtocolDataService(sourceType);
                ProtocolResult pr = dataService.FetchProtocolResult(protocolResultId, true);

                // The standalone chart has no report settings and is marked scrollable for
                // on-screen display rather than printing.
                ReportData data = new ReportData(null) { IsScrollable = true };
                data.FillHeaderFooter(pr);
                LoadChartData(data, pr, settings);

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadChartJsonData", e);
                // This path returns "" on failure, as the other analyzer and sample JSON builders
                // return string.Empty, while the event and user report builders return null.
                return "";
            }
        }

        /// <summary>
        /// Loads the given data set into chart data.
        /// </summary>
        /// <param name="pr">ProtocolResult to build chart data off of.</param>
        /// <param name="settings">Analyzer chart settings.</param>
        private static void LoadChartData(ReportDataBase data, ProtocolResult pr, GraphSettings settings)
        {
            try
            {
                List<SampleResult> samples = new List<SampleResult>();

                foreach (VialResult vialResult in pr.VialResults)
                {
                    samples.AddRange(vialResult.SampleResults);
                }

                // This writes the protocol name into the caller's GraphSettings, so the prefix
                // persists on that settings object after the call.
                settings.ChartTitlePrefix = pr.Name;
                LoadChartData(data, samples, settings);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadChartData", e);
            }
        }

        /// <summary>
        /// Loads the given list of sample results into chart data.
        /// </summary>
        /// <param name="data">Report data object to fill chart data for.</param>
        /// <param name="samples">List of samples to plot.</param>
        /// <param name="settings">Analyzer chart settings.</param>
        private static void LoadChartData(ReportDataBase data, IEnumerable<SampleResult> samples, GraphSettings settings)
        {
            try
            {
                // Analyzer mode replaces the per-measurement charts with one chart that has a data
                // set per analyzer. Nothing below runs in that mode.
                if(settings.SelectedGraphMode == GraphMode.AnalyzerComparison)
                {
                    data.ChartData.AddRange(LoadMultiAnalyzerChartData(samples, settings));
                    return;
                }

                List<ChartData> charts = new List<ChartData>();

                // TOC, IC, TC and the conductivity sets share axis "A". Temperature uses axis "B"
                // so it can have its own °C scale.
                DataSet tocGraphInfo = new DataSet
                {
                    Label = DsResources.TOC,
                    BorderColor = ChartPallet[ChartDataType.Toc],
                    BackgroundColor = ChartPallet[ChartDataType.Toc],
                    YAxisID = "A",
                    ShowLine = settings.ShowLines
                };

                DataSet icGraphInfo = new DataSet
                {
                    Label = DsResources.IC,
                    BorderColor = ChartPallet[ChartDataType.Ic],
                    BackgroundColor = ChartPallet[ChartDataType.Ic],
                    YAxisID = "A",
                    ShowLine = settings.ShowLines
                };

                DataSet tcGraphInfo = new DataSet
                {
                    Label = DsResources.TC,
                    BorderColor = ChartPallet[ChartDataType.Tc],
                    BackgroundColor = ChartPallet[ChartDataType.Tc],
                    YAxisID = "A",
                    ShowLine = settings.ShowLines
                };

                DataSet rawCondGraphInfo = new DataSet
                {
                    Label = DsResources.rCond,
                    BorderColor = ChartPallet[ChartDataType.RCond],
                    BackgroundColor = ChartPallet[ChartDataType.RCond],
                    YAxisID = "A",
                    ShowLine = settings.ShowLines
                };

                DataSet tempGraphInfo = new DataSet
                {
                    Label = DsResources.Temp,
                    BorderColor = ChartPallet[ChartDataType.Temp],
                    BackgroundColor = ChartPallet[ChartDataType.Temp],
                    YAxisID = "B",
                    ShowLine = settings.ShowLines
                };

                DataSet tCondGraphInfo = new DataSet
                {
                    Label = DsResources.tCond,
                    BorderColor = ChartPallet[ChartDataType.TCond],
                    BackgroundColor = ChartPallet[ChartDataType.TCond],
                    YAxisID = "A",
                    ShowLine = settings.ShowLines
                };

                List<SampleResult> results = samples.OrderBy(x => x.Timestamp).ToList();

                DateTimeOffset? minDate = null, maxDate = null;
                // All six series get one point per sample, even when the value is null. Null Y
                // values are what the has-data checks below look for.
                for (int i = 0; i < results.Count; i++)
                {
                    // Converting time to local time so the graph will display proper time when loaded
                    DateTimeOffset date = results[i].Timestamp.LocalDateTime;

                    // minDate is the first sample. maxDate is set only when there are at least two
                    // samples, so a single sample leaves maxDate null in the "from ... to ..."
                    // title.
                    if (i == 0)
                    {
                        minDate = date;
                    }
                    else if(i == results.Count - 1)
                    {
                        maxDate = date;
                    }

                    decimal? tocVal = results[i].TOC;
                    // TOC values below -100000 are plotted as 0.029 instead of their own value.
                    if (tocVal < -100000)
                    {
                        tocVal = 0.029m;
                    }

                    tocGraphInfo.Data.Add(new ChartSeriesDataItem
                    {
                        X = date.ToUnixTimeMilliseconds(),
                        Y = tocVal,

                    });

                    icGraphInfo.Data.Add(new ChartSeriesDataItem
                    {
                        X = date.ToUnixTimeMilliseconds(),
                        Y = results[i].IC
                    });

                    tcGraphInfo.Data.Add(new ChartSeriesDataItem
                    {
                        X = date.ToUnixTimeMilliseconds(),
                        Y = results[i].TC
                    });

                    rawCondGraphInfo.Data.Add(new ChartSeriesDataItem
                    {
                        X = date.ToUnixTimeMilliseconds(),
                        Y = results[i].RCond
                    });

                    tempGraphInfo.Data.Add(new ChartSeriesDataItem
                    {
                        X = date.ToUnixTimeMilliseconds(),
                        Y = results[i].Temp
                    });

                    tCondGraphInfo.Data.Add(new ChartSeriesDataItem
                    {
                        X = date.ToUnixTimeMilliseconds(),
                        Y = results[i].TCond
                    });
                }

                // Cacluate the flag bool's individually to create easy to read logic once the flag bools are true or false.
                bool hasTocData = tocGraphInfo.Data.Any(x => x.Y != null) || icGraphInfo.Data.Any(x => x.Y != null) || tcGraphInfo.Data.Any(x => x.Y != null);
                bool hasCondValueData = rawCondGraphInfo.Data.Any(x => x.Y != null) || tCondGraphInfo.Data.Any(x => x.Y != null);
                bool hasCondData = hasCondValueData || tempGraphInfo.Data.Any(x => x.Y != null);

                bool showTocGraph = hasTocData && (settings.TOCEnabled || settings.ICEnabled || settings.TCEnabled);
                bool showCondGraph = hasCondData && (settings.RCondEnabled || settings.TempEnabled || settings.TCondEnabled);

                // The combined chart needs the TOC chart shown plus real conductivity values with
                // RCond or TCond enabled. Temperature never triggers it and is never drawn in it.
                bool showCombinedGraph = showTocGraph && hasCondValueData && (settings.RCondEnabled || settings.TCondEnabled);

                List<string> tocTitles = new List<string>();
                string tocAxisLabel = string.Empty;

                if (showTocGraph)
                {
                    ChartData chartData = new ChartData();

                    if (!string.IsNullOrWhiteSpace(settings.SelectedMarkerShape))
                    {
                        chartData.PointStyle = settings.SelectedMarkerShape;
                    }

                    if (settings.SelectedMarkerSize != null)
                    {
                        chartData.PointRadius = (int)settings.SelectedMarkerSize;
                    }

                    chartData.ShowLine = settings.ShowLines;

                    chartData.Titles.Add((settings.ChartTitlePrefix + " " + DsResources.Graph_TocResults).Trim());
                    chartData.Titles.Add(string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(minDate), DateFormatter.ToTimestamp(maxDate)));

                    chartData.MaxStartDate = minDate;
                    chartData.MaxEndDate = maxDate;

                    if (settings.TOCEnabled)
                    {
                        chartData.DataSets.Add(tocGraphInfo);
                        tocTitles.Add(DsResources.TOC);
                    }

                    if (settings.ICEnabled)
                    {
                        chartData.DataSets.Add(icGraphInfo);
                        tocTitles.Add(DsResources.IC);
                    }

                    if (settings.TCEnabled)
                    {
                        chartData.DataSets.Add(tcGraphInfo);
                        tocTitles.Add(DsResources.TC);
                    }

                    // The axis label lists only the enabled series, e.g. "TOC , IC  ( ppb )". The
                    // same label is reused for the combined chart's left axis.
                    tocAxisLabel = string.Join(" , ", tocTitles) + "  ( ppb )";

                    chartData.YAxes.Add(new ChartYAxis()
                    {
                        Id = "A",
                        Position = "left",
                        Display = true,
                        ScaleLabel = new ChartScaleLabel()
                        {
                            Display = true,
                            LabelString = tocAxisLabel
                        }
                    });

                    if (settings.ChartTicks.ContainsKey(ChartYAxisType.TOC))
                    {
                        // The TOC chart has exactly one axis, so index 0 is always the TOC axis.
                        chartData.YAxes[0].Ticks = settings.ChartTicks[ChartYAxisType.TOC];
                    }

                    charts.Add(chartData);
                }
                

                List<string> condTitles = new List<string>();
                string condAxisLabel = string.Empty;

                if (showCondGraph)
                {
                    ChartData chartData = new ChartData();

                    if (!string.IsNullOrWhiteSpace(settings.SelectedMarkerShape))
                    {
                        chartData.PointStyle = settings.SelectedMarkerShape;
                    }

                    if (settings.SelectedMarkerSize != null)
                    {
                        chartData.PointRadius = (int)settings.SelectedMarkerSize;
                    }

                    chartData.Titles.Add((settings.ChartTitlePrefix + " " + DsResources.Graph_CondResults).Trim());
                    chartData.Titles.Add(string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(minDate), DateFormatter.ToTimestamp(maxDate)));

                    chartData.MaxStartDate = minDate;
                    chartData.MaxEndDate = maxDate;

                    if (settings.RCondEnabled)
                    {
                        chartData.DataSets.Add(rawCondGraphInfo);
                        condTitles.Add(DsResources.rCond);
                    }

                    // Temperature adds no title to the conductivity axis label, because it is
                    // drawn against its own right-hand axis "B".
                    if (settings.TempEnabled)
                    {
                        chartData.DataSets.Add(tempGraphInfo);
                    }

                    if (settings.TCondEnabled)
                    {
                        chartData.DataSets.Add(tCondGraphInfo);
                        condTitles.Add(DsResources.tCond);
                    }

                    // If only temperature is enabled, this label is "  ( μS/cm )" with no series
                    // names. It still feeds the combined chart's right axis.
                    condAxisLabel = string.Join(" , ", condTitles) + "  ( μS/cm )";

                    if (settings.RCondEnabled || settings.TCondEnabled)
                    {
                        chartData.YAxes.Add(new ChartYAxis()
                        {
                            Id = "A",
                            Position = "left",
                            Display = true,
                            ScaleLabel = new ChartScaleLabel()
                            {
                                Display = true,
                                LabelString = condAxisLabel
                            }
                        });
                    }

                    if (settings.TempEnabled)
                    {
                        chartData.YAxes.Add(new ChartYAxis()
                        {
                            Id = "B",
                            Position = "right",
                            Display = true,
                            ScaleLabel = new ChartScaleLabel()
                            {
                                Display = true,
                                LabelString = DsResources.Graph_TempAxisLabel + "  ( °C )"
                            }
                        });
                    }

                    // Either axis may be left out above, so ticks go to the axis with the
                    // matching id, and only when that axis was added.
                    var condAxis = chartData.YAxes.FirstOrDefault(a => a.Id == "A");
                    var tempAxis = chartData.YAxes.FirstOrDefault(a => a.Id == "B");
                    if (condAxis != null && settings.ChartTicks.ContainsKey(ChartYAxisType.Conductivity))
                    {
                        condAxis.Ticks = settings.ChartTicks[ChartYAxisType.Conductivity];
                    }

                    if (tempAxis != null && settings.ChartTicks.ContainsKey(ChartYAxisType.Temperature))
                    {
                        tempAxis.Ticks = settings.ChartTicks[ChartYAxisType.Temperature];
                    }

                    charts.Add(chartData);
                }

                if (showCombinedGraph)
                {
                    // This flag is set only here, so it stays false for reports whose samples
                    // never qualify for a combined chart.
                    data.ShowCombinedChart = true;

                    ChartData graphData = new ChartData();

                    if (!string.IsNullOrWhiteSpace(settings.SelectedMarkerShape))
                    {
                        graphData.PointStyle = settings.SelectedMarkerShape;
                    }

                    if (settings.SelectedMarkerSize != null)
                    {
                        graphData.PointRadius = (int)settings.SelectedMarkerSize;
                    }

                    graphData.Titles.Add((settings.ChartTitlePrefix + " " + DsResources.Graph_TocAndCondResults).Trim());
                    graphData.Titles.Add(string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(minDate), DateFormatter.ToTimestamp(maxDate)));

                    graphData.MaxStartDate = minDate;
                    graphData.MaxEndDate = maxDate;

                    if (settings.TOCEnabled)
                    {
                        // The TOC-family data set objects are shared with the TOC chart, so they
                        // keep axis "A" in both.
                        graphData.DataSets.Add(tocGraphInfo);
                    }

                    if (settings.ICEnabled)
                    {
                        graphData.DataSets.Add(icGraphInfo);
                    }

                    if (settings.TCEnabled)
                    {
                        graphData.DataSets.Add(tcGraphInfo);
                    }

                    if (settings.RCondEnabled)
                    {
                        // The conductivity sets are copied with axis "B", so the separate
                        // conductivity chart keeps its own instances on axis "A".
                        graphData.DataSets.Add(new DataSet(rawCondGraphInfo) { YAxisID = "B" });
                    }

                    if (settings.TCondEnabled)
                    {
                        graphData.DataSets.Add(new DataSet(tCondGraphInfo) { YAxisID = "B" });
                    }

                    graphData.YAxes.Add(new ChartYAxis()
                    {
                        Id = "A",
                        Position = "left",
                        Display = true,
                        ScaleLabel = new ChartScaleLabel()
                        {
                            Display = true,
                            LabelString = tocAxisLabel
                        }
                    });

                    graphData.YAxes.Add(new ChartYAxis()
                    {
                        Id = "B",
                        Position = "right",
                        Display = true,
                        ScaleLabel = new ChartScaleLabel()
                        {
                            Display = true,
                            LabelString = condAxisLabel
                        }
                    });

                    // Index 0 is the left TOC axis and index 1 the right conductivity axis. Both
                    // are always added in this chart.
                    if (settings.ChartTicks.ContainsKey(ChartYAxisType.TOC))
                    {
                        graphData.YAxes[0].Ticks = settings.ChartTicks[ChartYAxisType.TOC];
                    }

                    if (settings.ChartTicks.ContainsKey(ChartYAxisType.Conductivity))
                    {
                        graphData.YAxes[1].Ticks = settings.ChartTicks[ChartYAxisType.Conductivity];
                    }

                    charts.Add(graphData);
                }
                
                // Charts are appended in the order TOC, conductivity, combined, after any charts
                // already on the report (for example, from earlier pages).
                data.ChartData.AddRange(charts);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadChartData", e);
            }
        }

        /// <summary>
        /// Creates a chart with a different data set for each analyzer provided.
        /// </summary>
        /// <param name="samples">Sample resutls to create the data sets off of.</param>
        /// <param name="settings">Graph settings used for creating the chart.</param>
        /// <returns>A list that contains a chart stored in ChartData, or an empty list if an error occurs.</returns>
        private static List<ChartData> LoadMultiAnalyzerChartData(IEnumerable<SampleResult> samples, GraphSettings settings)
        {
            try
            {
                List<ChartData> charts = new List<ChartData>();

                IEnumerable<int> selectedAnalyzerIds = settings.SelectedAnalyzers.Select(x => x.AnalyzerId);
                // Colors are handed out in selection order, one per distinct analyzer. There are
                // six, so a seventh distinct analyzer indexes past the list, and the catch returns
                // an empty list.
                List<string> backgroundColors = new List<string>() { "rgb(144,237,125)", "rgb(124,181,236)", "rgb(67,67,72)", "rgb(239,162,100)", "rgb(223,226,248)", "rgb(0,64,128)" };

                int index = 0;
                Dictionary<int, DataSet> datasets = new Dictionary<int, DataSet>();
                foreach (var analyzer in settings.SelectedAnalyzers)
                {
                    // Duplicate analyzer ids in the selection are skipped, so each analyzer gets
                    // one data set and one color.
                    if (!datasets.ContainsKey(analyzer.AnalyzerId))
                    {
                        datasets.Add(analyzer.AnalyzerId, new DataSet
                        {
                            Label = analyzer.AnalyzerTypeEnum.GetName() + " (" + analyzer.SerialNumber + ")",
                            BorderColor = backgroundColors[index],
                            BackgroundColor = backgroundColors[index++],
                            YAxisID = "A"
                        });
                    }
                }

                // Only samples from selected analyzers are kept, so the dictionary lookup below
                // always finds a data set. This reads VialResult.AnalyzerId and needs VialResult
                // to be non-null.
                List<SampleResult> results = samples.Where(x => selectedAnalyzerIds.Contains(x.VialResult.AnalyzerId)).OrderBy(x => x.Timestamp).ToList();
                DateTimeOffset? minDate = null, maxDate = null;

                for (int i = 0; i < results.Count; i++)
                {
                    // Converting time to local time so the graph will display proper time when loaded
                    DateTimeOffset date = results[i].Timestamp.LocalDateTime;

                    // Same rule as the single-analyzer chart: maxDate stays null when there is
                    // only one sample.
                    if (i == 0)
                    {
                        minDate = date;
                    }
                    else if (i == results.Count - 1)
                    {
                        maxDate = date;
                    }

                    datasets[results[i].VialResult.AnalyzerId].Data.Add(new ChartSeriesDataItem
                    {
                        X = date.ToUnixTimeMilliseconds(),
                        Y = GetGraphDataValue(results[i], settings.SelectedDataTypes)
                    });
                }

                ChartData chartData = new ChartData();
                if (!string.IsNullOrWhiteSpace(settings.SelectedMarkerShape))
                {
                    chartData.PointStyle = settings.SelectedMarkerShape;
                }

                if (settings.SelectedMarkerSize != null)
                {
                    chartData.PointRadius = (int)settings.SelectedMarkerSize;
                }

                // The title uses the flag enum's ToString, so a combined flag value appears as a
                // comma-separated list of names.
                chartData.Titles.Add((settings.ChartTitlePrefix + " " + settings.SelectedDataTypes.ToString() + " " + DsResources.Results).Trim());
                chartData.Titles.Add(string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(minDate), DateFormatter.ToTimestamp(maxDate)));

                // Loop over dictonary instead of selected analyzers, because each analyzer is in the settings is likely to be unique and not have
                // associated data in the dictionary. Only add the data sets that are populated with data linked to the user selected analyzers.
                foreach (var analyzerSet in datasets)
                {
                    // Selected analyzers with no samples still get a data set, which is simply
                    // empty.
                    chartData.DataSets.Add(analyzerSet.Value);
                }

                string axisLabel = GetGraphDataLabel(settings.SelectedDataTypes);

                chartData.YAxes.Add(new ChartYAxis()
                {
                    Id = "A",
                    Position = "left",
                    Display = true,
                    ScaleLabel = new ChartScaleLabel()
                    {
                        Display = true,
                        LabelString = axisLabel
                    }
                });

                // Ticks come from the first configured axis type in the order TOC, RawCond,
                // Temperature, whichever measurement is plotted.
                if (settings.ChartTicks.ContainsKey(ChartYAxisType.TOC))
                {
                    chartData.YAxes[0].Ticks = settings.ChartTicks[ChartYAxisType.TOC];
                }
                else if (settings.ChartTicks.ContainsKey(ChartYAxisType.Conductivity))
                {
                    chartData.YAxes[0].Ticks = settings.ChartTicks[ChartYAxisType.Conductivity];
                }
                else if (settings.ChartTicks.ContainsKey(ChartYAxisType.Temperature))
                {
                    chartData.YAxes[0].Ticks = settings.ChartTicks[ChartYAxisType.Temperature];
                }

                charts.Add(chartData);

                return charts;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadMultiAnalyzerChartData", e);
                return new List<ChartData>();
            }
        }

        #endregion

        #region Device Error Report

        /// <summary>
        /// Generates a printable device error report JSON file.
        /// </summary>
        /// <param name="json">Error list in JSON format.</param>
        /// <param name="settings">Report settings to apply to the report.</param>
        /// <returns>Printable HTML after applying the template to the data.</returns>
        public static string LoadDeviceErrorReportJson(string json, ReportSettings settings)
        {
            try
            {
                DeviceErrorReportData data = LoadDeviceErrorReportData(json, settings);
                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadDeviceErrorReportJson", e);
                return null;
            }
        }

        /// <summary>
        /// Given the json, returns a filled report data object.
        /// </summary>
        /// <param name="Json">Error collection.</param>
        /// <returns>Report settings to apply the report.</returns>
        private static DeviceErrorReportData LoadDeviceErrorReportData(string json, ReportSettings settings)
        {
            try
            {
                DeviceErrorReportData data = new DeviceErrorReportData(settings);

                // Protocol Report  uses landscape for portrait, deviceEvent is using reverse.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || settings.PrintOrientation == PrintOrientation.BestFit;

                data.Fill(json);

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadDeviceErrorReportData", e);
                return null;
            }
        }

        #endregion

        #region Device Audit Report

        /// <summary>
        /// Generates a printable device audit report JSON file.
        /// </summary>
        /// <param name="json">Audit list in JSON format.</param>
        /// <param name="settings">Report settings to apply to the report.</param>
        /// <returns>Printable HTML after applying the template to the data.</returns>
        public static string LoadDeviceAuditReportJson(string json, ReportSettings settings)
        {
            try
            {
                DeviceAuditReportData data = LoadDeviceAuditReportData(json, settings);

                // The audit report applies its orientation after loading, and Auto means landscape
                // here as well.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || settings.PrintOrientation == PrintOrientation.BestFit;

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadSamplesReportData", e);
                return null;
            }
        }

        /// <summary>
        /// Given the json, returns a filled report data object.
        /// </summary>
        /// <param name="Json">Audit collection to fill in report.</param>
        /// <returns>Report settings to apply the report.</returns>
        private static DeviceAuditReportData LoadDeviceAuditReportData(string json, ReportSettings settings)
        {
            try
            {
                DeviceAuditReportData data = new DeviceAuditReportData(settings);

                data.Fill(json);

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadDeviceAuditReportData", e);
                return null;
            }
        }

        #endregion

        #region App Audit Report

        /// <summary>
        /// Generates a printable app audit report JSON file.
        /// </summary>
        /// <param name="json">Audit list in JSON format.</param>
        /// <param name="settings">Report settings to apply to the report.</param>
        /// <returns>Printable HTML after applying the template to the data.</returns>
        public static string LoadAppAuditReportJson(string json, ReportSettings settings, AppType appType)
        {
            try
            {
                AppAuditReportData data = LoadAppAuditReportData(json, settings, appType);
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || settings.PrintOrientation == PrintOrientation.BestFit;
                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadAppAuditReportJson", e);
                return null;
            }
        }

        /// <summary>
        /// Given the json, returns a filled report data object.
        /// </summary>
        /// <param name="Json">Audit collection to fill in report.</param>
        /// <returns>Report settings to apply the report.</returns>
        private static AppAuditReportData LoadAppAuditReportData(string json, ReportSettings settings, AppType appType)
        {
            try
            {
                AppAuditReportData data = new AppAuditReportData(settings, appType);

                data.Fill(json);

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadAppAuditReportData", e);
                return null;
            }
        }

        #endregion

        #region App Error Report

        /// <summary>
        /// Generates a printable app error report JSON file.
        /// </summary>
        /// <param name="json">Error list in JSON format.</param>
        /// <param name="settings">Report settings to apply to the report.</param>
        /// <returns>Printable HTML after applying the template to the data.</returns>
        public static string LoadAppErrorReportJson(string json, ReportSettings settings, AppType appType)
        {
            try
            {
                AppErrorReportData data = LoadAppErrorReportData(json, settings, appType);

                // Protocol Report  uses landscape for portrait, appEvent is using reverse.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || settings.PrintOrientation == PrintOrientation.BestFit;

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadAppErrorReportJson", e);
                return null;
            }
        }

        /// <summary>
        /// Given the json, returns a filled report data object.
        /// </summary>
        /// <param name="Json">Error collection.</param>
        /// <returns>Report settings to apply the report.</returns>
        private static AppErrorReportData LoadAppErrorReportData(string json, ReportSettings settings, AppType appType)
        {
            try
            {
                AppErrorReportData data = new AppErrorReportData(settings, appType);

                data.Fill(json);

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadAppErrorReportData", e);
                return null;
            }
        }

        #endregion

        #region User Report

        /// <summary>
        /// Generates a printable user report JSON file.
        /// </summary>
        /// <param name="json">User list in JSON format.</param>
        /// /// <param name="userRolesList">List of roles for each user.</param>
        /// <param name="settings">Report settings to apply to the report.</param>
        /// <returns>Printable HTML after applying the template to the data.</returns>
        public static string LoadUserReportJson(string json, List<List<string>> userRolesList, ReportSettings settings)
        {
            try
            {
                UserReportData data = LoadUserReportData(json, userRolesList, settings);

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadUserReportJson", e);
                return null;
            }
        }

        /// <summary>
        /// Given the json, returns a filled report data object.
        /// </summary>
        /// <param name="Json">Error collection.</param>
        /// <param name="userRolesList">List of roles for each user.</param>
        /// <returns>Report settings to apply the report.</returns>
        private static UserReportData LoadUserReportData(string json, List<List<string>> userRolesList, ReportSettings settings)
        {
            try
            {
                UserReportData data = new UserReportData(settings);

                // Protocol Report  uses landscape for portrait, deviceEvent is using reverse.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || settings.PrintOrientation == PrintOrientation.BestFit;

                data.Fill(json, userRolesList);

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadUserReportData", e);
                return null;
            }
        }

        #endregion

        #region Audit Trail Report

        /// <summary>
        /// Generates a printable audit trail report JSON file.
        /// </summary>
        /// <param name="auditTrailReport">Audit trail report collection.</param>
        /// <param name="settings">Report settings to apply to the report.</param>
        /// <returns>Printable HTML after applying the template to the data.</returns>
        public static string LoadAuditTrailReportJson(AuditTrailReport auditTrailReport, ReportSettings settings)
        {
            try
            {
                AuditTrailReportData data = LoadAuditTrailReportData(auditTrailReport, settings);

                // Protocol Report  uses landscape for portrait, deviceEvent is using reverse.
                data.IsLandscape = settings.PrintOrientation == PrintOrientation.Landscape || settings.PrintOrientation == PrintOrientation.BestFit;

                return SerializeToJson(data);
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadAuditTrailReportJson", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Given the auditTrailReport, returns a filled report data object.
        /// </summary>
        /// <param name="auditTrailReport">Audit trail collection.</param>
        /// <returns>Report settings to apply the report.</returns>
        private static AuditTrailReportData LoadAuditTrailReportData(AuditTrailReport auditTrailReport, ReportSettings settings)
        {
            try
            {
                AuditTrailReportData data = new AuditTrailReportData(settings);

                data.Fill(auditTrailReport);

                return data;
            }
            catch (Exception e)
            {
                Log.Error("Exception in LoadAuditTrailReportData", e);
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Converts a generic printable data report object into json.
        /// </summary>
        /// <param name="data">Valid report data object.</param>
        /// <returns>JSON string.</returns>
        public static string SerializeToJson(object data)
        {
            try
            {
                // Camel-case names are part of the output contract. The printable templates and
                // the JObject edits in this class read keys such as "isLandscape", "settings" and
                // "summaryData".
                JsonSerializerSettings settings = new JsonSerializerSettings()
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    Formatting = Newtonsoft.Json.Formatting.Indented
                };

                // A null data object serializes to "null", and JObject.Parse rejects that later.
                return JsonConvert.SerializeObject(data, settings);
            }
            catch (Exception e)
            {
                Log.Error("Exception in SerializeToJson", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gives a report json the class type it uses to load the html/css files for printable view.
        /// </summary>
        /// <param name="json">Report json to set report type for.</param>
        /// <param name="reportType">Type of report, which determines the HTML and CSS skeleton to use.</param>
        /// <param name="headerFooterEnabled">Property if the printable report has a header and footer generated</param>
        /// <returns>JSON string.</returns>
        public static string SetPrintableViewOptions(string json, ReportType reportType, bool headerFooterEnabled = true)
        {
            try
            {
                JObject parsedJson = JObject.Parse(json);
                // The camel-case contract resolver in SerializeToJson is why the keys here are
                // lower camel case ("reportTypeId", "settings"). If the serializer settings
                // change, these keys stop matching the serialized properties.
                parsedJson["reportTypeId"] = (int)reportType;
                // The JSON must already contain a "settings" object. If it doesn't, indexing into
                // null throws, and the catch returns the input JSON unchanged.
                parsedJson["settings"]["headerFooterEnabled"] = headerFooterEnabled;
                // Whatever orientation the report was built with, the printable view always gets
                // Auto.
                parsedJson["settings"]["printOrientation"] = (int)PrintOrientation.BestFit;

                return parsedJson.ToString();
            }
            catch (Exception e)
            {
                Log.Error("Exception in SetReportType", e);
                return json;
            }
        }

        /// <summary>
        /// Determines if the given report object is meant to be displayed in landscape.
        /// </summary>
        /// <param name="data">Report object to be printed.</param>
        /// <returns>true or false for landscape mode.</returns>
        public static bool IsLandscape(string json)
        {
            try
            {
                JObject parsedJson = JObject.Parse(json);
                // A missing "isLandscape" key gives a null token, and casting that to bool throws.
                // Any parse or cast failure is caught and reported as portrait (false).
                return (bool)parsedJson["isLandscape"];
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Determines what period and count the given chart interval needs in order to create X Axis ticks.
        /// </summary>
        /// <param name="type">Interval enum.</param>
        /// <returns>Type and Count of a chart interval.</returns>
        public static (ChartPeriodType? Type, int? Count) GetXAxisIntervalInfo(ChartIntervalType type)
        {
            // Maps each axis interval to the length of one page. For example, HoursToHour pages
            // every 4 hours, DayToEightHours every week, and MonthToThreeDays every year.
            // Intervals not listed here mean no paging.
            switch (type)
            {
                case ChartIntervalType.One_Hour:
                    return (Type: ChartPeriodType.Hour, Count: 1);
                case ChartIntervalType.Four_Hours:
                    return (Type: ChartPeriodType.Hour, Count: 4);
                case ChartIntervalType.Eight_Hours:
                    return (Type: ChartPeriodType.Hour, Count: 8);
                case ChartIntervalType.Twelve_Hours:
                    return (Type: ChartPeriodType.Hour, Count: 12);
                case ChartIntervalType.One_Day:
                    return (Type: ChartPeriodType.Day, Count: 1);
                case ChartIntervalType.One_Week:
                    return (Type: ChartPeriodType.Week, Count: 1);
                case ChartIntervalType.One_Month:
                    return (Type: ChartPeriodType.Month, Count: 1);
                case ChartIntervalType.Three_Months:
                    return (Type: ChartPeriodType.Month, Count: 3);
                case ChartIntervalType.Six_Months:
                    return (Type: ChartPeriodType.Month, Count: 6);
                case ChartIntervalType.One_Year:
                    return (Type: ChartPeriodType.Year, Count: 1);
                default:
                    return (Type: null, Count: null);
            }
        }

        /// <summary>
        /// Gets the desired graph data type from a sample result.
        /// </summary>
        /// <param name="result">Sample results to retrieve data from.</param>
        /// <param name="type">Type of data to retrieve.</param>
        /// <returns>Decimal generic data type or null.</returns>
        private static decimal? GetGraphDataValue(SampleResult result, GraphDataType type)
        {
            // When several flags are set, the first match in the order TOC, IC, TC, RCond, Temp,
            // TCond wins. With none set, the point's value is null.
            if (type.HasFlag(GraphDataType.Toc))
            {
                return result.TOC;
            }
            if (type.HasFlag(GraphDataType.Ic))
            {
                return result.IC;
            }
            if (type.HasFlag(GraphDataType.Tc))
            {
                return result.TC;
            }
            if (type.HasFlag(GraphDataType.RCond))
            {
                return result.RCond;
            }
            if (type.HasFlag(GraphDataType.Temp))
            {
                return result.Temp;
            }
            if (type.HasFlag(GraphDataType.TCond))
            {
                return result.TCond;
            }

            return null;
        }

        /// <summary>
        /// Gets the unit label for the desired graph data type
        /// </summary>
        /// <param name="type">Type of data to retrieve units for.</param>
        /// <returns>String of the label, or null for no label.</returns>
        private static string GetGraphDataLabel(GraphDataType type)
        {
            // Uses the same flag priority as GetGraphDataValue, so the axis label always matches
            // the plotted value.
            if (type.HasFlag(GraphDataType.Toc))
            {
                return DsResources.TOC + " (ppb)";
            }
            if (type.HasFlag(GraphDataType.Ic))
            {
                return DsResources.IC + " (ppb)";
            }
            if (type.HasFlag(GraphDataType.Tc))
            {
                return DsResources.TC + " (ppb)";
            }
            if (type.HasFlag(GraphDataType.RCond))
            {
                return DsResources.rCond + " (μS/cm)";
            }
            if (type.HasFlag(GraphDataType.Temp))
            {
                return DsResources.Temperature + " (°C)";
            }
            if (type.HasFlag(GraphDataType.TCond))
            {
                return DsResources.tCond + " (μS/cm)";
            }

            return null;
        }
    }
}
