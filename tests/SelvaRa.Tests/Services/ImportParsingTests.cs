using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.Import;
using SelvaRa.Tests.Library;
using Xunit;

namespace SelvaRa.Tests.Services
{
    /// <summary>
    /// Each import service reads and parses a small file the test writes, up to the point where it would save.
    /// </summary>
    public class ImportParsingTests
    {
        internal class Fhrl : FHRLImportService
        {
            public Fhrl() { _timeZone = TimeZoneInfo.Utc; }
        }

        /// <summary>
        /// The analyzers' line format: a length byte, a zero byte, then the line Blowfish-encrypted with BlowFish2's key.
        /// </summary>
        internal static byte[] EncryptLines(params string[] lines)
        {
            var cipher = new BlowFish(BlowFish2.KeyPlaceholder);
            var output = new List<byte>();
            foreach (var line in lines)
            {
                var plain = Encoding.UTF8.GetBytes(line);
                var data = new byte[(plain.Length + 7) / 8 * 8];
                Array.Copy(plain, data, plain.Length);
                for (var offset = 0; offset < data.Length; offset += 8) cipher.EncryptBlock(data, offset);
                output.Add((byte)data.Length);
                output.Add(0);
                output.AddRange(data);
            }
            return output.ToArray();
        }

        [Fact]
        public void CheckPointCsvFilesAreParsedByKindAndAWrongHeaderIsRejected()
        {
            var service = new CPImportService();
            using (var data = new TempFile(Encoding.UTF8.GetBytes(
                "Mode,Time,TOC,Conductivity,Temperature\nOnline,2024-03-05 14:30:00,12.5,< 0.5,25.1\nGrab,2024-03-05 15:00:00,< 0.03,1.2,0\n")))
            using (var errors = new TempFile(Encoding.UTF8.GetBytes("Time,Error,Count,Description\n2024-03-06 08:00:00,13,2,UV lamp\n")))
            using (var cal = new TempFile(Encoding.UTF8.GetBytes("Calibration,Time,Item,Value\nTOC Cal,2024-03-07 09:00:00,Slope,1.02,Result,Pass\n")))
            {
                var dataFile = new ImportFile(data.Path) { SourceType = ImportSourceType.CheckPoint_Data_History };
                var history = service.CreateImportContainer(dataFile).DataHistoryRecords;
                Assert.Equal(2, history.Count);
                Assert.Equal("Online", history[0].Mode);
                Assert.Equal(new DateTimeOffset(2024, 3, 5, 14, 30, 0, TimeSpan.Zero), history[0].TimeStamp);
                Assert.Equal("12.5", history[0].TOC);
                Assert.Equal("< 0.5", history[0].RCond);
                Assert.Equal(25.1m, history[0].Temp);

                var errorRecord = service.CreateImportContainer(new ImportFile(errors.Path) { SourceType = ImportSourceType.CheckPoint_Error_History }).ErrorRecords.Single();
                Assert.Equal(13, errorRecord.ErrorCode);
                Assert.Equal(2, errorRecord.ErrorCount);

                var protocol = service.CreateImportContainer(new ImportFile(cal.Path) { SourceType = ImportSourceType.CheckPoint_Calibration_History }).ProtocolRecords.Single();
                Assert.Equal("TOC Cal", protocol.Name);
                Assert.Equal(ProtocolType.Calibration, protocol.ProtocolTypeId);
                Assert.Equal(new[] { "Slope=1.02", "Result=Pass" }, protocol.SummaryData.Select(p => p.Key + "=" + p.Value));

                // The header row tells the kind; a file picked under another kind is not read.
                Assert.Equal(ImportSourceType.CheckPoint_Error_History, CPImportService.DetectSourceType("Time,Error,Count,Description"));
                Assert.Throws<InvalidDataException>(() => service.CreateImportContainer(new ImportFile(data.Path) { SourceType = ImportSourceType.CheckPoint_Error_History }));
            }
        }

        [Fact]
        public void FhrlDataHistoryIsDecryptedLineByLineAndParsed()
        {
            var bytes = EncryptLines(
                "Sievers,ID1,ID2,ID3",
                "500 RL Analyzer",
                "",
                "Version,1.02",
                "Serial Number,FH1234",
                "Location,Lab 2",
                "User,admin",
                "2024-03-05 14:00:00",
                "Analysis Mode,Date,TOC (ppb),IC (ppb),TC (ppb),rCond (uS),Sample Temp (C),tCond (uS)",
                "Online,2024-03-05 14:30:00,12.5,3.1,15.6,1.05,25.0,0.9",
                "Grab,2024-03-05 15:00:00,< 0.03,0.1,0.2,1.10,0,1.0");
            using (var file = new TempFile(bytes))
            {
                var importFile = new ImportFile(file.Path) { SourceType = ImportSourceType.FHRL_Data_History, AnalyzerType = AnalyzerType.FHRL };
                var history = new Fhrl().CreateImportContainer(importFile, ImportDataType.All).DataHistory;

                Assert.Equal(new[] { "ID1", "ID2", "ID3" }, history.HeaderIds);
                Assert.Equal("FH1234", history.SerialNumber);
                Assert.Equal("1.02", history.Version);
                Assert.Equal(2, history.Records.Count);
                Assert.Equal("Online", history.Records[0].Mode);
                Assert.Equal(15.6m, history.Records[0].TC);
                Assert.Equal("< 0.03", history.Records[1].TOC);
                Assert.All(history.Records, r => Assert.Equal("500RL Sample", r.SampleName));
            }
        }

        /// <summary>
        /// A DP900 .enc record: two length bytes, the encrypted line, two continuation bytes, then 0xFF 0xFF, the
        /// CRC16 of the length bytes and line as four hex digits, and CR LF.
        /// </summary>
        internal static byte[] Dp900Record(string line, bool breakCrc = false)
        {
            var cipher = new BlowFish(BlowFish2.KeyPlaceholder);
            var plain = Encoding.UTF8.GetBytes(line);
            var data = new byte[(plain.Length + 7) / 8 * 8];
            Array.Copy(plain, data, plain.Length);
            for (var offset = 0; offset < data.Length; offset += 8) cipher.EncryptBlock(data, offset);
            var record = new List<byte> { (byte)(data.Length + 0x20), 0x20 };
            record.AddRange(data);
            var crc = SelvaRa.Library.Crc16.Calculate(record.ToArray(), 0, record.Count, 0);
            if (breakCrc) crc ^= 1;
            record.AddRange(new byte[] { 0x0D, 0x0A, 0xFF, 0xFF });
            record.AddRange(Encoding.ASCII.GetBytes(crc.ToString("X4") + "\r\n"));
            return record.ToArray();
        }

        [Fact]
        public void Dp900EncryptedLinesAreCheckedAgainstTheirCrcAndABadLineRejectsTheFile()
        {
            var good = Dp900Record("Analyst: Jo").Concat(Dp900Record("Software Origin: DataPro 900")).ToArray();
            Assert.Equal(new[] { "Analyst: Jo", "Software Origin: DataPro 900" }, DataPro900ImportService.DecryptLines(new BlowFish2(), good, int.MaxValue));

            var bad = Dp900Record("Analyst: Jo").Concat(Dp900Record("Software Origin: DataPro 900", breakCrc: true)).ToArray();
            Assert.Throws<FormatException>(() => DataPro900ImportService.DecryptLines(new BlowFish2(), bad, int.MaxValue));
        }

        [Fact]
        public void FileDetectionTellsWhichImportAPickedFileIsFor()
        {
            using (var csv = new TempFile(Encoding.UTF8.GetBytes("Time,Error,Count,Description\n")))
            using (var enc = new TempFile(EncryptLines("Sievers,ID1,ID2,ID3", "500 RL Analyzer", "", "Version,1.02")))
            using (var other = new TempFile(Encoding.UTF8.GetBytes("nothing to import")))
            {
                var csvPath = csv.Path + ".csv";
                var encPath = enc.Path + ".enc";
                File.Copy(csv.Path, csvPath);
                File.Copy(enc.Path, encPath);
                try
                {
                    var files = new FileDetectionService().DetectImportFiles(new[] { csvPath, encPath, other.Path }).ToList();
                    Assert.Equal(ImportSourceType.CheckPoint_Error_History, files[0].SourceType);
                    Assert.Equal(AnalyzerType.CheckPoint, files[0].AnalyzerType);
                    Assert.Equal(ImportSourceType.FHRL_Data_History, files[1].SourceType);
                    Assert.Equal(AnalyzerType.FHRL, files[1].AnalyzerType);
                    Assert.Equal(ImportSourceType.Unknown, files[2].SourceType);
                    Assert.True(files[2].HasSourceError);
                }
                finally
                {
                    File.Delete(csvPath);
                    File.Delete(encPath);
                }
            }
        }
    }
}
