using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SelvaRa.Library;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Security;
using SelvaRa.Library.Zip;
using Data = SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M9;
using SelvaRa.Localization;
using DataPro = SelvaRa.Objects.DataPro;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Import.M9;
using SelvaRa.Objects.Import.M9.DB;
using SelvaRa.Services.DataAccess.Archive;
using SelvaRa.Services.Import;
using SelvaRa.Services.Import.Factory.M500;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Tests.Library;
using Xunit;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// M500, M9, DP900, NH and DataPro 2 files, made here, read and parsed by the import services up to the save.
    /// </summary>
    public class ImportFormatTests
    {
        // What the import dialog passes with every data type ticked.
        internal const ImportDataType Ticked = ImportDataType.Data_History | ImportDataType.Calibration_History | ImportDataType.Verification_History
            | ImportDataType.Validation_History | ImportDataType.Error_History | ImportDataType.Audit_Trail;

        internal class M9 : M9ImportService { public M9() { _timeZone = TimeZoneInfo.Utc; } }
        private class Nh : NHImportService { public Nh() { _timeZone = TimeZoneInfo.Utc; } }

        private static readonly BlowFish Cipher = new BlowFish(BlowFish2.KeyPlaceholder);

        private static byte[] Encrypt(string text, int size = 0)
        {
            var plain = Encoding.UTF8.GetBytes(text);
            var data = new byte[Math.Max(size, (plain.Length + 7) / 8 * 8)];
            Array.Copy(plain, data, plain.Length);
            for (var offset = 0; offset < data.Length; offset += 8) Cipher.EncryptBlock(data, offset);
            return data;
        }

        /// <summary>M500 records: each row encrypted into a fixed-size record.</summary>
        internal static byte[] M500Records(int size, params string[] rows) => rows.SelectMany(r => Encrypt(r, size)).ToArray();

        internal static string Crc(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            return Crc16.Calculate(0, bytes, (uint)bytes.Length).ToString();
        }

        private static string ErrorRow(string row, bool breakCrc = false) => row + "," + (breakCrc ? "1" : Crc(row));

        /// <summary>M9 lines: five ASCII digits of length, then the encrypted line.</summary>
        internal static byte[] M9Lines(params string[] lines) =>
            lines.SelectMany(l => { var data = Encrypt(l); return Encoding.ASCII.GetBytes(data.Length.ToString("D5")).Concat(data); }).ToArray();

        internal static string Write(TempFile dir, string name, byte[] content)
        {
            Directory.CreateDirectory(dir.Path);
            var path = Path.Combine(dir.Path, name);
            File.WriteAllBytes(path, content);
            return path;
        }

        internal static ImportFile Detect(string path) => new FileDetectionService().DetectImportFile(path);

        private static readonly string[] ErrorRows =
        {
            ErrorRow("E1,20240305143000,13,1,0,2,1,20240305150000,admin,5"),
            ErrorRow("E2,20240306080000,21,1,0,2,0,,,"),
            ErrorRow("E3,20240306090000,99,1,0,2,0,,,", breakCrc: true)
        };

        private static string AuditRow(string row) => Crc(row) + "\t" + row;

        [Fact]
        public void M500VaultBackupIsAZipOfEncryptedRecordFilesWhoseBadRowsAreDropped()
        {
            using (var dir = new TempFile())
            using (var zip = new TempFile())
            {
                Write(dir, "Errors_v103.enc", M500Records(336, ErrorRows));
                Write(dir, "AuditTrail_v102.enc", M500Records(544, AuditRow("A1\t20240305143000\t7\tadmin\t10\t20")));
                Write(dir, "notes.txt", new byte[] { 1 });
                // As M500ImportService.ImportFromAnalyzer packs what it copied from the analyzer.
                var vault = Path.Combine(zip.Path, "vault_M5001234_2024_03_05_14_30_00.bak");
                Directory.CreateDirectory(zip.Path);
                Assert.True(ZipUtilities.ZipDirectory(dir.Path, vault, false, fileFilter: ".+\\.enc"));
                Assert.Equal(ImportSourceType.M500_Zip, Detect(vault).SourceType);
                Assert.Equal(ImportSourceType.DP2_DB, Detect(Write(zip, "hvdsdb_backup.bak", new byte[64])).SourceType);

                // The steps of M500ImportService.ImportZipFile up to SaveData.
                var utilities = new M500ImportUtilities();
                var names = utilities.GetFilteredFilenames(ZipUtilities.ExtractZipArchiveNames(vault), Ticked);
                Assert.Equal(new[] { "AuditTrail_v102.enc", "Errors_v103.enc" }, names.OrderBy(n => n));
                var container = new M500ImportContainer();
                var bad = new Dictionary<string, int>();
                foreach (var name in names)
                {
                    M500RecordBuilderFactory.Create(utilities.GetImportFileTypeFromName(name), M500ImportService.ParseFileVersion(name))
                        .FillContainer(ZipUtilities.ExtractFileFromZipArchive(vault, name), container, out var badRows);
                    bad[name] = badRows;
                }

                Assert.Equal(1, bad["Errors_v103.enc"]);
                Assert.Equal(0, bad["AuditTrail_v102.enc"]);
                Assert.Equal(new[] { 13, 21 }, container.ErrorHistories.Select(e => e.ErrorCode));
                var error = container.ErrorHistories[0];
                Assert.Equal(new DateTimeOffset(2024, 3, 5, 14, 30, 0, TimeSpan.Zero), error.TimeStamp);
                Assert.True(error.IsAcknowledged);
                Assert.Equal("admin", error.AckUserId);
                Assert.False(container.ErrorHistories[1].IsAcknowledged);
                var audit = container.AuditTrails.Single();
                Assert.Equal(7, audit.ActionTypeId);
                Assert.Equal(("admin", "10", "20"), (audit.UserName, audit.OldValue, audit.NewValue));
            }
        }

        [Fact]
        public void M500SingleFileCarriesItsFirmwareVersionInAHeaderAndANewerFileVersionIsRefused()
        {
            using (var dir = new TempFile())
            {
                var header = Enumerable.Repeat((byte)32, M500ImportUtilities.ExportHeaderSize).ToArray();
                header[17] = 33; header[18] = 34; header[19] = 37;
                var path = Write(dir, "Errors_v103.enc", header.Concat(M500Records(336, ErrorRows.Take(1).ToArray())).ToArray());

                var file = Detect(path);
                Assert.Equal(ImportSourceType.M500_Single_File, file.SourceType);
                Assert.Equal(M500ImportFileType.ERROR_HISTORY, file.ImportFileType);
                Assert.Equal(103, file.FileVersion);

                var data = new M500ImportUtilities().GetSingleFileEncryptedData(file);
                Assert.Equal("1.02.005", file.FirmwareVersion);
                var container = new M500ImportContainer();
                M500RecordBuilderFactory.Create(file.ImportFileType.Value, file.FileVersion).FillContainer(data, container, out var bad);
                Assert.Equal(0, bad);
                Assert.Equal("E1", container.ErrorHistories.Single().ErrorKey);

                // ImportResults turns this into Import_ErrorFileVersion.
                Assert.Throws<NotSupportedException>(() => M500RecordBuilderFactory.Create(M500ImportFileType.ERROR_HISTORY, 104));
            }
        }

        [Fact]
        public void AnM500SingleFileThatCannotBeReadIsReportedAsFailed()
        {
            using (var dir = new TempFile())
            {
                // Too short to hold the export header.
                var file = new ImportFile(Write(dir, "Errors_v103.enc", new byte[10]))
                    { SourceType = ImportSourceType.M500_Single_File, ImportFileType = M500ImportFileType.ERROR_HISTORY, FileVersion = 103 };
                typeof(M500ImportService).GetMethod("ImportSingleFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new M500ImportService(), new object[] { file, null });
                Assert.Equal((false, DsResources.Import_ErrorLoading), (file.ImportResult.Success, file.ImportResult.Error));
            }
        }

        internal static readonly string[] M9Header =
        {
            "Sievers M9 Analyzer", "Firmware Version = 1.13.0", "Serial Number = M9-0042", "Location = Lab 3", "Date = 2024-03-05 16:00:00", ""
        };

        internal const string M9HistoryTitle = "Result ID\tSample Name\tRep Number\tDate Started\tDate Completed\tTOC(ppb)\tIC(ppb)\tTC(ppb)\trCond(uS/cm)\tTemp(C)\ttCond(uS/cm)\tAcid Flow Rate(uL/min)\tOxidizer Flow Rate(uL/min)\tFlush Time (seconds)\tICR\tCond Compensation\tLinear Coefficient\tReference Temperature\tMax Percent Difference\tProtocol ID\tDate Created\tProtocol Result Tag\tValue 1\tValue 2\tValue 3";

        private static string M9Row(int rep, string started) =>
            $"{rep}\tWater\t{rep}\t{started}\t{started}\t12.5\t3.1\t15.6\t1.05\t25.0\t0.9\t1.2\t0.5\t60\tFalse\tNone\t2\t25\t1\t7\t{started}\tT\t\t\t";

        [Fact]
        public void M9HistoryFileIsReadLineByLineAndItsRepsAreGroupedIntoVials()
        {
            using (var dir = new TempFile())
            {
                var path = Write(dir, "m9_history.enc", M9Lines(M9Header.Concat(new[] { M9HistoryTitle,
                    M9Row(1, "2024-03-05 14:30:00"), M9Row(2, "2024-03-05 14:35:00"), M9Row(1, "2024-03-05 15:00:00") }).ToArray()));
                var file = Detect(path);
                Assert.Equal((ImportSourceType.M9_Data_History, AnalyzerType.M9), (file.SourceType, file.AnalyzerType));

                var container = new M9().CreateImportContainer(file, Ticked, new ProgressTracker(null));
                var history = container.DataHistory;
                Assert.Equal(("1.13.0", "M9-0042", "Lab 3"), (history.FirmwareVersion, history.SerialNumber, history.Location));
                Assert.Equal(new DateTimeOffset(2024, 3, 5, 16, 0, 0, TimeSpan.Zero), history.TimeStamp);
                Assert.Equal(3, history.Records.Count);
                Assert.Equal(15.6m, history.Records[0].TC);
                Assert.Equal("12.5", history.Records[0].TOC);
                Assert.Equal(new[] { 2, 1 }, container.VialHistory.Records.Select(v => v.SampleRecords.Count));
                Assert.Equal(new DateTimeOffset(2024, 3, 5, 14, 35, 0, TimeSpan.Zero), container.VialHistory.Records[0].CompletedDate);

                var rows = M9Header.Concat(new[] { M9HistoryTitle }).ToList();
                Assert.True(M9ImportService.CheckFwVersion(rows, ImportSourceType.M9_Data_History, new Version(1, 13, 0), Language.English));
            }
        }

        [Theory]
        [InlineData("1.12.9", M9HistoryTitle, ImportSourceType.M9_Data_History)]
        [InlineData("1.13.0", "Result ID\tSample Name", ImportSourceType.M9_Data_History)]
        [InlineData("1.13.0", M9HistoryTitle, ImportSourceType.M9_Error_History)]
        public void M9FileOfAnOlderFirmwareOrAnotherHeadingIsRefused(string version, string title, ImportSourceType type)
        {
            var rows = M9Header.Concat(new[] { title }).ToList();
            Assert.False(M9ImportService.CheckFwVersion(rows, type, new Version(version), Language.English));
        }

        internal static string[] M9Table(string name, string version, params string[] rows) =>
            new[] { name, version, rows.Length.ToString(), "columns" }.Concat(rows).ToArray();

        [Fact]
        public void M9ArchiveTablesAreLinkedByIdAndAnUnsupportedTableVersionIsRefused()
        {
            using (var dir = new TempFile())
            {
                var lines = M9Table("audit", "1.0.2", "1,2024-03-05 14:00:00,1,5,old,new,note,11")
                    .Concat(M9Table("error", "1.0.2", "3,2024-03-05 14:10:00,2,42,1,2024-03-05 14:20:00,1,task,file.c,10,4,12"))
                    .Concat(M9Table("run_protocol", "1.0.6", "7,1,1,1,Cal Run,4,1,1,2024-03-05 14:00:00,2024-03-05 15:00:00,,0,0,13"))
                    .Concat(M9Table("user", "1.0.3", "1,Jo,Smith,x,jsmith,1,,2024-01-01 00:00:00,1,,,14")).ToArray();
                var path = Write(dir, "m9.arc", M9Lines(lines));
                var file = new ImportFile(path) { SourceType = ImportSourceType.M9_Archive, AnalyzerType = AnalyzerType.M9 };

                var archive = new M9().CreateImportContainer(file, Ticked, new ProgressTracker(null)).ArchiveContainer;
                var protocol = archive.ProtocolRecords.Single();
                Assert.Equal(("Cal Run", ProtocolType.Calibration), (protocol.Name, protocol.ProtocolTypeId));
                Assert.Null(protocol.DateStopped);
                Assert.Equal("Smith, Jo", protocol.CreatedByUser.FullName);
                Assert.Equal(5, archive.AuditRecords.Single().ActionId);
                Assert.Equal("jsmith", archive.AuditRecords.Single().User.ImportUserId);
                Assert.Equal(42, archive.ErrorRecords.Single().ErrorCode);
                Assert.True(archive.ErrorRecords.Single().IsAcknowledged);
                Assert.True(M9ImportService.CheckArchiveTableVersions(path, new BlowFish2()));

                var newer = Write(dir, "newer.arc", M9Lines(M9Table("audit", "1.0.9", "1,2024-03-05 14:00:00,1,5,old,new,note,11")));
                Assert.False(M9ImportService.CheckArchiveTableVersions(newer, new BlowFish2()));
            }
        }

        /// <summary>
        /// The test runner shadow-copies System.Data.SQLite.dll; Mono looks for libe_sqlite3.so beside it, as it finds
        /// it in the program's folder.
        /// </summary>
        private static readonly Lazy<bool> NativeSQLite = new Lazy<bool>(() =>
        {
            var target = Path.Combine(Path.GetDirectoryName(typeof(SQLiteConnection).Assembly.Location), "libe_sqlite3.so");
            if (!File.Exists(target)) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libe_sqlite3.so"), target);
            return true;
        });

        internal static string M9Database(TempFile dir, string name, string auditVersion, string moreSql = "")
        {
            Assert.True(NativeSQLite.Value);
            name += Guid.NewGuid().ToString("N");
            var plain = Path.Combine(dir.Path, name + ".sqlite");
            Directory.CreateDirectory(dir.Path);
            using (var connection = new SQLiteConnection("Data Source=" + plain))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = @"
create table run_protocol(id integer, createdBy integer, stoppedBy integer, name text, type integer, vialSize integer, measurementMode integer,
  started text, completed text, stopped text, dataProProtocolId integer, dataProUserId integer, crc16 integer);
insert into run_protocol values(7, 1, 1, 'Grab Run', 1, 1, 1, '2024-03-05 14:00:00', '2024-03-05 15:00:00', null, 0, 0, 13);
create table audit(id integer, entrydate text, userkey integer, action integer, oldvalue text, newvalue text, comment text, crc16 integer);
insert into audit values(1, '2024-03-05 14:00:00', 1, 5, 'old', null, null, 11);
create table ""user""(id integer, firstname text, lastname text, password text, userid text, role integer, middleInitial text, created text,
  status integer, modified text, passwdReset text, crc16 integer);
insert into ""user"" values(1, 'Jo', 'Smith', 'x', 'jsmith', 1, 'Q', '2024-01-01 00:00:00', 1, null, null, 14);
create table error(id integer); create table prot_result(id integer); create table run_vial(id integer); create table result(id integer);
create table metadata(tag text, data text);
insert into metadata values('audit_trail_table_version', @audit), ('error_table_version', '1.0.2'), ('result_protocol_table_version', '1.0.6'),
  ('result_vial_table_version', '1.0.12'), ('result_data_table_version', '1.0.3'), ('user_table_version', '1.0.3'), ('protocol_result_table_version', '1.0.1');" + moreSql;
                command.Parameters.AddWithValue("@audit", auditVersion);
                command.ExecuteNonQuery();
            }
            SQLiteConnection.ClearAllPools();
            // The analyzer's backup is the SQLite file behind a 16-byte header.
            return Write(dir, name + ".db", new byte[16].Concat(File.ReadAllBytes(plain)).ToArray());
        }

        [Fact]
        public void M9DatabaseIsReadThroughSQLiteAfterItsHeaderIsStripped()
        {
            using (var dir = new TempFile())
            {
                var path = M9Database(dir, "backup", "1.0.2");
                var file = Detect(path);
                Assert.Equal(ImportSourceType.M9_DB, file.SourceType);
                Assert.True(M9ImportService.CheckDbVersion(path));

                var db = new M9().CreateImportContainer(file, Ticked).DBContainer;
                var protocol = db.ProtocolRecords.Single();
                Assert.Equal(("Grab Run", ProtocolType.User), (protocol.Name, protocol.ProtocolTypeId));
                Assert.Equal(new DateTimeOffset(2024, 3, 5, 14, 0, 0, TimeSpan.Zero), protocol.DateStarted);
                Assert.Null(protocol.DateStopped);
                Assert.Equal("Smith, Jo Q", protocol.CreatedByUser.FullName);
                var audit = db.AuditRecords.Single();
                Assert.Equal(("old", ""), (audit.OldValue, audit.NewValue));
                Assert.Equal("jsmith", audit.User.ImportUserId);
                Assert.Empty(db.ErrorRecords);

                Assert.False(M9ImportService.CheckDbVersion(M9Database(dir, "newer", "1.0.9")));
            }
        }

        [Fact]
        public void M9AuditActionsAFirmwareAddsInChineseAreMappedByTheirText()
        {
            using (var dir = new TempFile())
            {
                var chinese = new CultureInfo("zh-Hans");
                var path = Write(dir, "audit.enc", M9Lines(M9Header.Concat(new[] { "title", "admin\t2024-03-05 14:00:00\t开始单点验证\t\t" }).ToArray()));
                var file = new ImportFile(path) { SourceType = ImportSourceType.M9_Audit_History, AnalyzerType = AnalyzerType.M9, CultureInfo = chinese };
                var service = new M9();
                typeof(M9ImportService).GetField("_cultureInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, chinese);
                var audit = service.CreateImportContainer(file, Ticked, new ProgressTracker(null)).DeviceAuditHistory.Records.Single();
                Assert.Equal((int)M9AuditAction.START_SINGLE_POINT_VER_ACTION, audit.ActionId);
            }
        }

        private static Data.ProtocolResult M9Protocol(ProtocolType type, string name, params SampleType[] vials)
        {
            var protocol = new Data.ProtocolResult { ProtocolTypeId = (int)type, Name = name, ProtocolResultExt = new Data.ProtocolResultExt() };
            foreach (var vial in vials) protocol.VialResults.Add(new Data.VialResult { SampleTypeId = (int)vial, SampleName = vial.ToString() });
            return protocol;
        }

        private static List<IProtocolSummaryM9ImportRecord> M9Tags(params (M9ProtocolSummaryTag Tag, string Value)[] tags) =>
            tags.Select(t => (IProtocolSummaryM9ImportRecord)new M9ProtocolSummary { TagId = (int)t.Tag, Value1 = t.Value }).ToList();

        [Fact]
        public void M9SummaryVerdictsComeFromTheirOwnTagsAndAUserProtocolNeedsNoRows()
        {
            var service = new M9DBResultSummaryImportService();

            // The M9 reports a conductivity verification's meter check under the resistance tags.
            var conductivity = M9Protocol(ProtocolType.Verification, "Sample Conductivity Verification", SampleType.Sample, SampleType.Sample);
            service.ParseProtocolResults(M9Tags((M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_PASSED, "true"), (M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_METER_ERROR_RESULT, "true")), conductivity);
            Assert.True(conductivity.IsPassed);

            var autoreagent = M9Protocol(ProtocolType.Verification, "Autoreagent Verification", SampleType.Sample, SampleType.Sample);
            var summary = service.ParseProtocolResults(M9Tags((M9ProtocolSummaryTag.AUTOREAGENT_VER_10_PASSED, "true"), (M9ProtocolSummaryTag.AUTOREAGENT_VER_25_PASSED, "false")), autoreagent).Single();
            Assert.Equal(new[] { "SystemResult_Passed", "SystemResult_Failed" },
                summary.ProtocolResultSummaryItems.Where(i => i.ResultType == (short)TestResultType.Result).OrderBy(i => i.Order).Select(i => i.Result));
            Assert.False(autoreagent.IsPassed);

            var user = M9Protocol(ProtocolType.User, "Loop", SampleType.Influent, SampleType.Effluent, SampleType.Sample_Criteria);
            Assert.Single(service.ParseProtocolResults(M9Tags(), user));
        }

        [Fact]
        public void M9SummaryNumbersAreReadWithADotAndShownInTheUnitOfTheNumberShown()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("500", M9ImportUtilities.ConvertByProtocolResultTag("500.4", (int)M9ProtocolSummaryTag.JP_BLANK_TOC));
                // Under a limit of detection of 1200 ppb the limit is shown, so in ppm.
                Assert.Equal("<1,20 ppm", M9ImportUtilities.ConvertByProtocolResultTag("500", (int)M9ProtocolSummaryTag.JP_BLANK_TOC, 1200, true));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        internal static readonly string[] Dp900Lines =
        {
            "Analyst: Jo, Smith", "Software Origin: DataPro 900", "Serial Number: 900123", "Firmware Version: 1.0",
            "Calibration Started,2024-03-05 09:55:00", "Calibration Ended,2024-03-05 10:30:00",
            "Group Name,Group Type,Lot Number,Vials,Reps,Rej,Time,TOC,IC,TC,Acid,Oxidizer,Acid Rate,Ox Rate,ICR,Blank,Expected,Skip",
            "Calibration Blank,Blank,L1,1,1,False,2024-03-05 10:00:00,0.1,0.05,0.15,Auto,Auto,1,1,False,,,False",
            "10 ppm TOC Calibration Std,Standard,L2,2,1,False,2024-03-05 10:10:00,10,0.1,10.1,Auto,Auto,1,1,False,,,False",
            "10 ppm IC Calibration Std,Standard,L3,3,1,False,2024-03-05 10:20:00,0.1,10,10.1,Auto,Auto,1,1,False,,,False",
            "TC Calibration: 1.02", "Calibration,Passed"
        };

        [Theory]
        [InlineData("cal.enc")]
        [InlineData("cal.txt")]
        public void Dp900CalibrationIsReadFromEncryptedOrPlainLines(string name)
        {
            using (var dir = new TempFile())
            {
                var path = Write(dir, name, name.EndsWith(".enc")
                    ? Dp900Lines.SelectMany(l => ImportParsingTests.Dp900Record(l)).ToArray()
                    : Encoding.UTF8.GetBytes(string.Join("\r\n", Dp900Lines)));
                var file = Detect(path);
                Assert.Equal((ImportSourceType.DP_900, AnalyzerType._900), (file.SourceType, file.AnalyzerType));

                var container = new DataPro900ImportService().CreateImportContainer(file, Ticked);
                Assert.Equal(("Jo Smith", "900123", "1.0"), (container.AnalystName, container.SerialNumber, container.FirmwareVersion));
                var protocol = container.ProtocolRecords.Single();
                Assert.Equal(("10 ppm TOC Calibration", ProtocolType.Calibration, true), (protocol.Name, protocol.ProtocolTypeId, protocol.Passed));
                Assert.Equal(new DateTimeOffset(2024, 3, 5, 9, 55, 0, TimeSpan.Zero), protocol.StartedDate);
                Assert.Equal(new[] { SampleType.Blank, SampleType.TOC_Calibration, SampleType.IC_Calibration },
                    protocol.VialGroups.Select(g => g.First().SampleTypeId.Value).ToArray());

                // A calibration is left out when calibrations are not ticked.
                Assert.Empty(new DataPro900ImportService().CreateImportContainer(file, ImportDataType.Data_History).ProtocolRecords);
            }
        }

        [Fact]
        public void NhDataHistoryIsDecryptedAndAHeaderWithoutDateIsRefused()
        {
            var lines = new[] { "Sievers", "900 Analyzer", "", "Firmware Version=2.1", "Serial Number=NH900", "Location=Lab 1", "Date:2024-03-05 14:00:00", "",
                "Mode,Time,TOC,IC,TC,Acid,Oxidizer,Auto Reagent,IC Temp,TC Temp,ICR,Sample",
                "Online,2024-03-05 14:30:00,12.5,3.1,15.6,1.2,0.5,On,25.1,25.3,Off,S1",
                "Grab,2024-03-05 15:00:00,< 0.03,0.1,0.2,1.2,0.5,Off,25.1,25.3,Auto,S2" };
            using (var good = new TempFile(ImportParsingTests.EncryptLines(lines)))
            using (var bad = new TempFile(ImportParsingTests.EncryptLines(lines.Take(6).Concat(new[] { "Printed 2024-03-05" }).Concat(lines.Skip(7)).ToArray())))
            {
                var file = new ImportFile(good.Path) { SourceType = ImportSourceType.M900_Data_History, AnalyzerType = AnalyzerType._900 };
                var history = new Nh().CreateImportContainer(file, Ticked).DataHistory;
                Assert.Equal(("900 Analyzer", "2.1", "NH900"), (history.AnalyzerDescription, history.FirmwareVersion, history.SerialNumber));
                Assert.Equal(new DateTimeOffset(2024, 3, 5, 14, 0, 0, TimeSpan.Zero), history.TimeStamp);
                Assert.Equal(new[] { "S1", "S2" }, history.Records.Select(r => r.SampleName));
                Assert.Equal((true, false), (history.Records[0].AutoReagent, history.Records[0].ICR));
                Assert.Equal((false, true), (history.Records[1].AutoReagent, history.Records[1].ICR));
                Assert.Equal("< 0.03", history.Records[1].TOC);

                var badFile = new ImportFile(bad.Path) { SourceType = ImportSourceType.M900_Data_History, AnalyzerType = AnalyzerType._900 };
                Assert.Throws<InvalidOperationException>(() => new Nh().CreateImportContainer(badFile, Ticked));
                // Imported (Import's per-file step, without its database calls), the file is shown as not loaded rather than Added.
                typeof(NHImportService).GetMethod("ImportResultFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Nh(), new object[] { badFile, Ticked });
                Assert.Equal((false, ImportAction.NotExecuted, DsResources.Import_ErrorLoading), (badFile.ImportResult.Success, badFile.ImportResult.Action, badFile.ImportResult.Error));
            }
        }

        /// <summary>A DataPro 2 archive: the archive's JSON, Blowfish-CBC encrypted with the archive key, as hex.</summary>
        private static string EncryptArchive(DataProArchive archive, string key)
        {
            var cipher = new BlowFish(key);
            var plain = Encoding.UTF8.GetBytes(JsonSerializer.SerializeToJSON(archive, Encoding.UTF8));
            var data = new byte[8 + (plain.Length + 7) / 8 * 8];
            new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }.CopyTo(data, 0);
            plain.CopyTo(data, 8);
            for (var offset = 8; offset < data.Length; offset += 8)
            {
                for (var i = 0; i < 8; i++) data[offset + i] ^= data[offset - 8 + i];
                cipher.EncryptBlock(data, offset);
            }
            return string.Concat(data.Select(b => b.ToString("X2")));
        }

        [Fact]
        public void DataPro2ArchiveIsDecryptedAndLinkedAndOneUnderAnotherKeyIsRefused()
        {
            var source = new DataProArchive();
            source.Users.Add(new DataPro.User { User_ID = 3, UserName = "jo" });
            source.RunProtocols.Add(new DataPro.RunProtocol { RunProtocol_ID = 5, AnalyzerSerialNumber = " DP-77 ", ProtocolName = " Cal ", StartedBy = 3,
                StartedDate = new DateTime(2024, 3, 5, 14, 0, 0, DateTimeKind.Utc), RunVials = null, Signatures = null, SystemResults = null });
            // DataPro 2 writes no navigation collections; LoadArchive builds them.
            source.RunVials.Add(new DataPro.RunVial { RunVial_ID = 9, RunProtocol_ID = 5, SampleName = "Blank", RunVialResults = null });
            source.DeviceErrorEvents.Add(new DataPro.DeviceErrorEvent { AcknowledgedBy = 3 });

            using (var good = new TempFile(Encoding.ASCII.GetBytes(EncryptArchive(source, "ARCHIVE_KEY_PLACEHOLDER"))))
            using (var other = new TempFile(Encoding.ASCII.GetBytes(EncryptArchive(source, "another key"))))
            {
                var archive = new DataProArchive();
                Assert.True(archive.LoadArchive(good.Path));
                var protocol = archive.RunProtocols.Single();
                Assert.Equal(("DP-77", "Cal"), (protocol.AnalyzerSerialNumber, protocol.ProtocolName));
                Assert.Equal("jo", protocol.StartedByUser.UserName);
                Assert.Same(protocol, protocol.RunVials.Single().RunProtocol);
                Assert.Same(archive.Users[0], archive.DeviceErrorEvents.Single().User);

                // ImportFromArchive reports Import_ErrorLoading for it.
                Assert.False(new DataProArchive().LoadArchive(other.Path));
            }
        }
    }
}
