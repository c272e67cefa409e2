using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using SelvaRa.Library.Zip;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Services.Import.Factory.M500;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Tests.Library;
using SelvaRa.Tests.ViewModels;
using SelvaRa.ViewModels.Data;
using Xunit;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// What the import dialog learns of a picked file, through FileDetectionService, and how the choices made there
    /// carry into the import and its results.
    /// </summary>
    public class ImportDetectionTests
    {
        private static string M500Row(string row, string delimiter = ",") => row + delimiter + ImportFormatTests.Crc(row);

        /// <summary>An M500 single-file export: a 34-byte header (here naming no firmware) before the records.</summary>
        private static byte[] M500Single(byte[] records) => Enumerable.Repeat((byte)32, M500ImportUtilities.ExportHeaderSize).Concat(records).ToArray();

        private static readonly byte[] SystemConstants =
            ImportFormatTests.M500Records(1056, M500Row("SERIAL NUMBER\tstring\tM5001234", "\t"), M500Row("SEMICONDUCTOR TYPE\tint\t1", "\t"));

        private static ProtocolType ParsedProtocolType(ImportFile file, byte[] data)
        {
            var container = new M500ImportContainer();
            M500RecordBuilderFactory.Create(file.ImportFileType.Value, file.FileVersion).FillContainer(data, container, out _);
            return container.ProtocolRecords.Single().ProtocolTypeId;
        }

        [Fact]
        public void AnM500ExportTakesItsAnalyzerFromTheSystemConstantsBesideItAndABackupFromItsName()
        {
            using (var dir = new TempFile())
            using (var zip = new TempFile())
            {
                var single = ImportFormatTests.Write(dir, "TOC_Zero_v101.enc",
                    M500Single(ImportFormatTests.M500Records(192, M500Row("0f8fad5b-d9cb-469f-a165-70867728950e,20240305143000,1,2,0.5,0.4,25,0"))));
                Assert.Null(ImportFormatTests.Detect(single).AnalyzerSerialNumber);

                var constants = ImportFormatTests.Write(dir, "systemConstants_v101.enc", M500Single(SystemConstants));
                var file = ImportFormatTests.Detect(single);
                Assert.Equal((ImportSourceType.M500_Single_File, AnalyzerType.M500e, "M5001234"), (file.SourceType, file.AnalyzerType, file.AnalyzerSerialNumber));
                Assert.Equal(ProtocolType.Calibration, ParsedProtocolType(file, new M500ImportUtilities().GetSingleFileEncryptedData(file)));

                // A backup as M500ImportService.ImportFromAnalyzer names it, holding no systemConstants.
                File.Delete(constants);
                var vault = Path.Combine(zip.Path, "vault_M5009999_2024_03_05_14_30_00.bak");
                Directory.CreateDirectory(zip.Path);
                Assert.True(ZipUtilities.ZipDirectory(dir.Path, vault, false, fileFilter: ".+\\.enc"));
                file = ImportFormatTests.Detect(vault);
                Assert.Equal((ImportSourceType.M500_Zip, AnalyzerType.M500, "M5009999"), (file.SourceType, file.AnalyzerType, file.AnalyzerSerialNumber));
            }
        }

        [Fact]
        public void AnM500TarGzIsReadForItsAnalyzerAndItsProtocols()
        {
            using (var dir = new TempFile())
            {
                Directory.CreateDirectory(dir.Path);
                var path = Path.Combine(dir.Path, "backup.tar.gz");
                var resistance = ImportFormatTests.M500Records(208, M500Row("0f8fad5b-d9cb-469f-a165-70867728950e,20240305143000,100,0.1,10,10.2,2,Pass,25,0"));
                using (var output = new TarOutputStream(new GZipOutputStream(File.Create(path)), Encoding.UTF8))
                {
                    foreach (var (name, bytes) in new[] { ("data/systemConstants_v101.enc", SystemConstants), ("data/Resistance_Ver_v102.enc", resistance) })
                    {
                        var header = TarEntry.CreateTarEntry(name);
                        header.Size = bytes.Length;
                        output.PutNextEntry(header);
                        output.Write(bytes, 0, bytes.Length);
                        output.CloseEntry();
                    }
                }

                var file = ImportFormatTests.Detect(path);
                Assert.Equal((ImportSourceType.M500_Zip, AnalyzerType.M500e, "M5001234"), (file.SourceType, file.AnalyzerType, file.AnalyzerSerialNumber));

                // As M500ImportService.ImportZipFile reads a .tar.gz.
                var entry = new ImportFile("Resistance_Ver_v102.enc") { ImportFileType = M500ImportFileType.RESISTANCE_VERIFICATION, FileVersion = 102 };
                Assert.Equal(ProtocolType.Verification, ParsedProtocolType(entry, ZipUtilities.ExtractGZTarArchive(path, new List<string> { "data/Resistance" }).Single().Value));
            }
        }

        [Fact]
        public void AnM500FileIsImportedWhenItsGroupOrAllIsTicked()
        {
            var utilities = new M500ImportUtilities();
            var names = new[] { "Grab_v104.enc", "Result_v104.enc", "Errors_v103.enc", "TOC_Zero_v101.enc" };

            Assert.Equal(new[] { "Errors_v103.enc" }, utilities.GetFilteredFilenames(names, ImportDataType.Error_History));
            Assert.Equal(new[] { "Grab_v104.enc", "Result_v104.enc" }, utilities.GetFilteredFilenames(names, ImportDataType.Data_History));
            Assert.Equal(names, utilities.GetFilteredFilenames(names, ImportDataType.All));
        }

        [Fact]
        public void AnNhProtocolHistoryIsKnownByItsHeaders()
        {
            using (var dir = new TempFile())
            {
                var path = ImportFormatTests.Write(dir, "history.enc", ImportParsingTests.EncryptLines(
                    "Sievers", "900 TOC Analyzer", "", "Firmware Version=2.1", "Serial Number=NH900", "Location=Lab 1", "Date:2024-03-05 14:00:00", "",
                    "----------", "Single Point Calibration Results", "----------",
                    "900 TOC Analyzer", "Firmware Version=2.1", "Serial Number=NH900", "Location=Lab 1", "2024-03-05 14:00:00", "", "Calibration: Pass"));

                var file = ImportFormatTests.Detect(path);
                Assert.Equal((ImportSourceType.M900_Calibration_History, AnalyzerType._900, "NH900"), (file.SourceType, file.AnalyzerType, file.AnalyzerSerialNumber));
            }
        }

        [Fact]
        public void AnM9ArchiveIsKnownByItsTablesAndTakesTheSerialEnteredForIt()
        {
            using (var dir = new TempFile())
            {
                var path = ImportFormatTests.Write(dir, "backup.arc", ImportFormatTests.M9Lines(ImportFormatTests.M9Table("audit", "1.0.2", "1,2024-03-05 14:00:00,1,5,old,new,note,11")));
                var file = ImportFormatTests.Detect(path);
                Assert.Equal((ImportSourceType.M9_Archive, AnalyzerType.None, false), (file.SourceType, file.AnalyzerType, file.HasSourceError));

                // The dialog's row: the archive names no analyzer, so its first type is chosen and its serial entered.
                var row = new ImportFileVM(file) { AnalyzerSerialNumber = "0042" };
                Assert.Equal((AnalyzerType.M9, "0042", "0042"), (file.AnalyzerType, file.AnalyzerSerialNumber, row.AnalyzerSerialNumber));
                Assert.Empty(ErrorsOf.Property(row, nameof(row.AnalyzerSerialNumber)));

                var newer = ImportFormatTests.Detect(ImportFormatTests.Write(dir, "newer.arc",
                    ImportFormatTests.M9Lines(ImportFormatTests.M9Table("audit", "1.0.9", "1,2024-03-05 14:00:00,1,5,old,new,note,11"))));
                Assert.Equal((ImportSourceType.M9_Archive, DsResources.Import_ErrorFileVersion), (newer.SourceType, newer.SourceTypeError));
                Assert.Equal(ImportSourceType.DP2_Archive, ImportFormatTests.Detect(ImportFormatTests.Write(dir, "dp2.arc", Encoding.ASCII.GetBytes("0102030405060708A1B2"))).SourceType);
            }
        }

        [Fact]
        public void AnM9HistoryTakesItsKindAndLanguageFromItsHeaderAndAnOlderFirmwareIsRefused()
        {
            using (var dir = new TempFile())
            {
                var chinese = new[] { "Sievers M9 分析仪", "Firmware Version = 1.13.0", "Serial Number = M9-0042", "Location = Lab 3", "Date = 2024-03-05 16:00:00", "",
                    "输入日期\t错误级别\t错误号\t错误描述\t确认\t确认日期\t确认人\t模块ID\t任务名称\t文件名称\t行号" };
                var file = ImportFormatTests.Detect(ImportFormatTests.Write(dir, "export.enc", ImportFormatTests.M9Lines(chinese)));
                Assert.Equal((ImportSourceType.M9_Error_History, AnalyzerType.M9, "M9-0042", "zh-Hans", false),
                    (file.SourceType, file.AnalyzerType, file.AnalyzerSerialNumber, file.CultureInfo.Name, file.HasSourceError));

                var older = ImportFormatTests.M9Header.Select(l => l.Replace("1.13.0", "1.12.9")).Concat(new[] { ImportFormatTests.M9HistoryTitle }).ToArray();
                file = ImportFormatTests.Detect(ImportFormatTests.Write(dir, "older.enc", ImportFormatTests.M9Lines(older)));
                Assert.Equal((ImportSourceType.M9_Data_History, DsResources.Import_ErrorFileVersion), (file.SourceType, file.SourceTypeError));
            }
        }

        [Fact]
        public void AFileTheServiceFoundEmptyIsReportedAsEmpty()
        {
            var file = new ImportFile("Errors_v103.enc") { ImportResult = new ImportResult(true, ImportAction.Empty) };
            var result = new ImportResultsDailogVM.ImportFileResultVM(file);

            Assert.Equal(DsResources.ImportResult_EmptyFile, result.Error);
            Assert.True(result.NotExecuted);
        }
    }
}
