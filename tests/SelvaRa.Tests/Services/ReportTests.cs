using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;
using Newtonsoft.Json.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Report;
using SelvaRa.Services.Export.Providers;
using SelvaRa.Services.Report;
using Xunit;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
using AppType = SelvaRa.Objects.Data.Constants.AppType;
using SampleType = SelvaRa.Objects.Data.Constants.SampleType;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// Report JSON reads the process-wide ActiveSettings, so these run in the serial collection.
    /// </summary>
    [Collection("LanguageManagerTests")]
    public class ReportTests
    {
        private class Settings : ISettingsService
        {
            public SystemConfig FetchSystemConfig() => new SystemConfig();
            public DataGuardConfig FetchDataGuardConfig() => new DataGuardConfig();
            public DatabaseConfig FetchDatabaseConfig() => new DatabaseConfig();
            public DisplayDataType ExportDisplay = AppSettings.GetDefaultVisibility();
            public AppSettings FetchAppSettings(AppSettingsSource source) => new AppSettings { ExportDisplay = ExportDisplay };
            public bool SaveAppSettings(AppSettingsSource source, AppSettings settings, User signer, string comments) => false;
            public User FetchUser(int userId) => null;
            public IEnumerable<Permission> FetchUserPermissions(int userId) => new Permission[0];
            public bool IsSuperUser(User user) => false;
            public int GetPasswordKey() => 0;
            public bool IsCrcIntegrityValid() => true;
            public Activations GetActivations(SystemConfig config) => null;
        }

        /// <summary>
        /// Report data names the program's version from the entry assembly, which the test runner's own AppDomain lacks
        /// under Mono; there the report is built in the runner's root domain, which has one.
        /// </summary>
        private static string Build(CrossAppDomainDelegate build)
        {
            var domain = Assembly.GetEntryAssembly() != null ? AppDomain.CurrentDomain
                : (AppDomain)typeof(AppDomain).GetProperty("DefaultDomain", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            domain.DoCallBack(build);
            return (string)domain.GetData("report");
        }

        private static void Report(string json)
        {
            AppDomain.CurrentDomain.SetData("report", json);
        }

        private static SampleResult Sample(int rep, bool reject, decimal toc, int minute)
        {
            var analyzer = new Analyzer { AnalyzerTypeId = (int)AnalyzerType.M9, SerialNumber = "0042" };
            var vial = new VialResult { SampleName = "Rinse", SampleTypeId = (int)SampleType.Sample, Analyzer = analyzer, LotNumber = "L1" };
            return new SampleResult { RepeatNum = (short)rep, IsReject = reject, TOC = toc, VialResult = vial,
                Timestamp = new DateTimeOffset(2024, 3, 5, 14, minute, 0, TimeSpan.Zero) };
        }

        private static void SamplesReport()
        {
            ActiveSettings.Initialize(new Settings(), new SecureString());
            var samples = new[] { Sample(1, false, 12.5m, 30), Sample(2, true, 99m, 35), Sample(3, false, 12.7m, 40) };
            Report(ReportService.LoadSamplesReportJson(samples, new ReportSettings(ReportSettingsType.Print)));
        }

        [Fact]
        public void SamplesReportJsonHasARowPerShownSampleUnderItsHeaders()
        {
            var json = JObject.Parse(Build(SamplesReport));
            var settings = json["settings"];

            var headers = json["tableHeaders"].ToObject<List<string>>();
            Assert.NotEmpty(headers);
            var records = json["records"].ToArray();
            var shown = (bool)settings["display"]["rejectedReps"] ? 3 : 2;
            Assert.Equal(shown, records.Count(r => r["values"].HasValues));
            Assert.Equal((int)ReportType.Sample_History, (int)json["reportTypeId"]);
            var orientation = (PrintOrientation)(int)settings["printOrientation"];
            Assert.Equal(orientation == PrintOrientation.Landscape || (orientation == PrintOrientation.BestFit && headers.Count > 10),
                ReportService.IsLandscape(json.ToString()));

            var printable = JObject.Parse(ReportService.SetPrintableViewOptions(json.ToString(), ReportType.Charts, headerFooterEnabled: false));
            Assert.Equal((int)ReportType.Charts, (int)printable["reportTypeId"]);
            Assert.False((bool)printable["settings"]["headerFooterEnabled"]);
            Assert.Equal("not json", ReportService.SetPrintableViewOptions("not json", ReportType.Charts));
        }

        [Fact]
        public void ExportedSamplesGiveTheLinearCoefficientOnlyToTheLinearAlgorithm()
        {
            ActiveSettings.Initialize(new Settings { ExportDisplay = DisplayDataType.CondAlgorith }, new SecureString());
            string Algorithm(VialCondAlgorithm algorithm)
            {
                var vial = new VialResult { CondAlgorithmId = (int)algorithm, CondLinearCoefficient = 2.1m };
                var rows = new DataHistoryRowProvider(new[] { new SampleResult { VialResult = vial } }).Select(r => r.ToList()).ToList();
                return (string)rows[1][rows[0].FindIndex(c => (string)c.Value == DsResources.CondAlgorithm)].Value;
            }

            Assert.Contains(DsResources.Export_LinearCoefficient, Algorithm(VialCondAlgorithm.Linear));
            Assert.DoesNotContain(DsResources.Export_LinearCoefficient, Algorithm(VialCondAlgorithm.UPW));
        }

        private static void SampleHeaders()
        {
            ActiveSettings.Initialize(new Settings(), new SecureString());
            // Fill sorts by instrument rank, so the M9 samples (14:35, 14:30) come before the M500 ones (14:25, 14:45).
            var report = new SampleResultReport();
            foreach (var (type, minute) in new[] { (AnalyzerType.M500, 25), (AnalyzerType.M9, 35), (AnalyzerType.M9, 30), (AnalyzerType.M500, 45) })
            {
                var sample = Sample(1, false, 12.5m, minute);
                sample.VialResult.Analyzer.AnalyzerTypeEnum = type;
                report.SampleResultReportItems.Add(new SampleResultReportItem { SampleResult = sample });
            }
            var samples = report.SampleResultReportItems.Select(i => i.SampleResult).ToList();
            var paged = ReportService.LoadPagedSamplesChartJson(new List<List<SampleResult>> { samples.OrderBy(x => x.Timestamp).ToList() }, new GraphSettings(), ReportSettingsType.Print, null);
            Report(new JArray(string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(samples.Min(x => x.Timestamp)), DateFormatter.ToTimestamp(samples.Max(x => x.Timestamp))),
                JObject.Parse(ReportService.LoadSampleResultReportJson(report, new ReportSettings(ReportSettingsType.Print)))["tertiaryDescription"],
                JObject.Parse(paged)["tertiaryDescription"]).ToString());
        }

        [Fact]
        public void ReportHeadersRunFromTheEarliestSampleToTheLatest()
        {
            var headers = JArray.Parse(Build(SampleHeaders)).Select(h => (string)h).ToArray();
            Assert.Equal(headers[0], headers[1]);
            Assert.Equal(headers[0], headers[2]);
        }

        [Fact]
        public void SamplesSharingOneTimestampMakeOnePage()
        {
            var pages = ReportService.CreatePagedSamples(new[] { Sample(1, false, 12.5m, 30), Sample(2, false, 12.7m, 30) },
                new GraphSettings { ChartIntervalType = ChartIntervalType.One_Hour });
            Assert.Equal(2, pages.Single().Count);
        }

        private static void TemperatureOnlyChart()
        {
            ActiveSettings.Initialize(new Settings(), new SecureString());
            var sample = Sample(1, false, 12.5m, 30);
            sample.Temp = 25m;
            var settings = new GraphSettings { TOCEnabled = false, ICEnabled = false, TCEnabled = false, RCondEnabled = false, TCondEnabled = false };
            settings.ChartTicks[ChartYAxisType.Temperature] = new ChartTicks { Min = 20, Max = 30 };
            Report(ReportService.LoadPagedSamplesChartJson(new List<List<SampleResult>> { new List<SampleResult> { sample } }, settings, ReportSettingsType.Print, null));
        }

        [Fact]
        public void TemperatureTicksGoOnTheTemperatureAxisWhenItIsTheOnlyOne()
        {
            var axis = JObject.Parse(Build(TemperatureOnlyChart))["chartData"].Single()["yAxes"].Single();
            Assert.Equal("B", (string)axis["id"]);
            Assert.Equal(30, (double)axis["ticks"]["max"]);
        }

        private static void AuditReport()
        {
            ActiveSettings.Initialize(new Settings(), new SecureString());
            var entries = new JArray(
                new JObject { ["date"] = "2024-03-05 14:00", ["eventCode"] = "101", ["event"] = "Login", ["details"] = "a\r\nb", ["oldValue"] = "", ["newValue"] = "<x>", ["signature"] = "", ["comments"] = "" },
                new JObject { ["date"] = "2024-03-06 09:00", ["eventCode"] = "102", ["event"] = "Logout", ["details"] = "", ["oldValue"] = "", ["newValue"] = "", ["signature"] = "", ["comments"] = "ok" });
            Report(ReportService.LoadAppAuditReportJson(entries.ToString(), new ReportSettings(ReportSettingsType.Export), AppType.SelvaRa));
        }

        private static void EmptyAuditReport()
        {
            ActiveSettings.Initialize(new Settings(), new SecureString());
            Report(ReportService.LoadAppAuditReportJson("[]", new ReportSettings(ReportSettingsType.Export), AppType.SelvaRa));
        }

        [Fact]
        public void AuditReportJsonTakesItsRowsAndDateRangeFromTheEntries()
        {
            var json = JObject.Parse(Build(AuditReport));
            Assert.Equal(8, json["tableHeaders"].Count());
            var rows = json["records"].Select(r => r["values"].ToObject<string[]>()).ToArray();
            Assert.Equal(new[] { "2024-03-05 14:00", "101", "Login", "a<br />b", "---", "&lt;x&gt;", "---", "---" }, rows[0]);
            Assert.Equal("ok", rows[1][7]);
            Assert.Contains("2024-03-05 14:00", (string)json["tertiaryDescription"]);
            Assert.Contains("2024-03-06 09:00", (string)json["tertiaryDescription"]);
            Assert.Equal((int)json["settings"]["printOrientation"] != (int)PrintOrientation.Portrait, ReportService.IsLandscape(json.ToString()));

            // An empty list has no first and last entry.
            Assert.Null(Build(EmptyAuditReport));
        }
    }
}
