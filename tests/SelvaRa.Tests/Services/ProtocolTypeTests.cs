using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SelvaRa.Library.Progress;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.Import;
using SelvaRa.Tests.Library;
using Xunit;
using static SelvaRa.Tests.Services.ImportFormatTests;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// Each import gives its protocols the type of the history they belong to, and keeps those whose history is ticked.
    /// </summary>
    public class ProtocolTypeTests
    {
        private static string[] FhrlProtocol(string name) => new[] { "Result,1,1", name + " Results", "Date,2024-03-05 14:10:00", "User,admin", "Version,1.02", "",
            "Vial,Rep,Time,Reject,TOC,IC,TC", "1,1,2024-03-05 14:10:00,False,0.1,0.1,0.2", "2,1,2024-03-05 14:20:00,False,5,0.1,5.1", "3,1,2024-03-05 14:30:00,False,5,0.1,5.1", "" };

        [Fact]
        public void FhrlSystemSuitabilityIsAVerificationKeptWhenVerificationsAreTicked()
        {
            var lines = new[] { "Sievers,ID1,ID2,ID3", "500 RL Analyzer", "Version,1.02", "Serial Number,FH1234", "Location,Lab 2", "Date,2024-03-05 14:00:00" }
                .Concat(FhrlProtocol("System Suitability")).Concat(FhrlProtocol("Robustness")).ToArray();
            using (var file = new TempFile(ImportParsingTests.EncryptLines(lines)))
            {
                var importFile = new ImportFile(file.Path) { SourceType = ImportSourceType.FHRL_Calibration_History, AnalyzerType = AnalyzerType.FHRL };
                var protocol = new ImportParsingTests.Fhrl().CreateImportContainer(importFile, ImportDataType.Verification_History).CalHistory.ProtocolRecords.Single();
                Assert.Equal(("System Suitability", ProtocolType.Verification), (protocol.Name, protocol.ProtocolTypeId));
                Assert.Equal(3, protocol.VialRecords.Count);
            }
        }

        [Fact]
        public void M9ProtocolHistoriesAreFiledUnderTheirOwnType()
        {
            using (var dir = new TempFile())
            {
                var path = Write(dir, "protocols.enc", M9Lines(M9Header.Concat(new[] { "Protocol", "Run\t00:10:00\tFalse\t2024-03-05 14:00:00\t2024-03-05 15:00:00\t" }).ToArray()));
                foreach (var (source, type) in new[] { (ImportSourceType.M9_Calibration_History, ProtocolType.Calibration),
                    (ImportSourceType.M9_Verification_History, ProtocolType.Verification), (ImportSourceType.M9_Validation_History, ProtocolType.Validation) })
                {
                    var file = new ImportFile(path) { SourceType = source, AnalyzerType = AnalyzerType.M9 };
                    // ImportResultFile takes the file's culture before it builds the container.
                    var service = new M9();
                    typeof(M9ImportService).GetField("_cultureInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, file.CultureInfo);
                    Assert.Equal(type, service.CreateImportContainer(file, Ticked, new ProgressTracker(null)).ProtocolRecords.Records.Single().ProtocolTypeId);
                }
            }
        }

        [Fact]
        public void M9ArchiveAndDatabaseKeepTheProtocolsOfTheTickedHistories()
        {
            const ImportDataType selected = ImportDataType.Data_History | ImportDataType.Validation_History;
            using (var dir = new TempFile())
            {
                // M9 protocol type ids: 0 grab, 4 calibration, 5 verification, 6 validation.
                var archivePath = Write(dir, "m9.arc", M9Lines(M9Table("run_protocol", "1.0.6", "1,1,1,1,Grab,0,1,1,2024-03-05 14:00:00,,,0,0,13",
                    "2,1,1,1,Cal,4,1,1,2024-03-05 14:00:00,,,0,0,13", "3,1,1,1,Ver,5,1,1,2024-03-05 14:00:00,,,0,0,13", "4,1,1,1,Val,6,1,1,2024-03-05 14:00:00,,,0,0,13")));
                var archive = new ImportFile(archivePath) { SourceType = ImportSourceType.M9_Archive, AnalyzerType = AnalyzerType.M9 };
                var archived = new M9().CreateImportContainer(archive, selected, new ProgressTracker(null)).ArchiveContainer.ProtocolRecords;
                Assert.Equal(new[] { ("Grab", ProtocolType.User), ("Val", ProtocolType.Validation) }, archived.Select(p => (p.Name, p.ProtocolTypeId)));

                var dbPath = M9Database(dir, "types", "1.0.2", @"insert into run_protocol values(8, 1, 1, 'Cal', 4, 1, 1, '2024-03-05 14:00:00', null, null, 0, 0, 13),
  (9, 1, 1, 'Ver', 5, 1, 1, '2024-03-05 14:00:00', null, null, 0, 0, 13), (10, 1, 1, 'Val', 6, 1, 1, '2024-03-05 14:00:00', null, null, 0, 0, 13);");
                var db = new ImportFile(dbPath) { SourceType = ImportSourceType.M9_DB, AnalyzerType = AnalyzerType.M9 };
                var saved = new M9().CreateImportContainer(db, selected).DBContainer.ProtocolRecords;
                Assert.Equal(new[] { ("Grab Run", ProtocolType.User), ("Val", ProtocolType.Validation) }, saved.Select(p => (p.Name, p.ProtocolTypeId)));
            }
        }

        private static readonly string[] Dp900SystemSuitability = Dp900Lines.Take(4).Concat(new[] { Dp900Lines[6],
            "Reagent Water Blank,Blank,L1,1,1,False,2024-03-05 10:00:00,0.1,0.05,0.15,Auto,Auto,1,1,False,,,False",
            "500 ppb Sucrose Standard,Standard,L2,2,1,False,2024-03-05 10:10:00,0.5,0.1,0.6,Auto,Auto,1,1,False,,,False",
            "500 ppb Benzoquinone Standard,Standard,L3,3,1,False,2024-03-05 10:20:00,0.5,0.1,0.6,Auto,Auto,1,1,False,,,False",
            "Suitability: 98%", "Verification,Passed" }).ToArray();

        [Fact]
        public void Dp900ProtocolsAreTypedAndEachComesInUnderItsOwnTick()
        {
            using (var dir = new TempFile())
            {
                var file = new ImportFile(Write(dir, "suitability.txt", Encoding.UTF8.GetBytes(string.Join("\r\n", Dp900SystemSuitability))))
                    { SourceType = ImportSourceType.DP_900, AnalyzerType = AnalyzerType._900 };
                var protocol = new DataPro900ImportService().CreateImportContainer(file, ImportDataType.Verification_History).ProtocolRecords.Single();
                Assert.Equal(("System Suitability", ProtocolType.Verification, true), (protocol.Name, protocol.ProtocolTypeId, protocol.Passed));

                // A verification needs its own tick.
                Assert.Empty(new DataPro900ImportService().CreateImportContainer(file, ImportDataType.Validation_History).ProtocolRecords);

                File.WriteAllLines(file.FilePath, Dp900SystemSuitability.Select(l => l.Replace("Benzoquinone Standard,Standard", "Benzoquinone Standard,Robustness")));
                protocol = new DataPro900ImportService().CreateImportContainer(file, ImportDataType.Validation_History).ProtocolRecords.Single();
                Assert.Equal(("Robustness", ProtocolType.Validation), (protocol.Name, protocol.ProtocolTypeId));

                // A grab run, matching no known layout, is a result.
                File.WriteAllLines(file.FilePath, Dp900SystemSuitability.Take(5).Concat(new[] { "Tap Water,Sample,L1,1,1,False,2024-03-05 10:00:00,0.5,0.1,0.6,Auto,Auto,1,1,False,,,False" }));
                protocol = new DataPro900ImportService().CreateImportContainer(file, ImportDataType.Data_History).ProtocolRecords.Single();
                Assert.Equal(("DataPro 900 Grab_20240305_100000", ProtocolType.User), (protocol.Name, protocol.ProtocolTypeId));
            }
        }
    }
}
