using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Library.Zip;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Services.Import.Factory.M500;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Parsing;

namespace SelvaRa.Services.Import
{
    /// <summary>
    /// Tells which import a picked file is for, from its extension and, for the encrypted and CSV exports,
    /// from the first lines the import services themselves read. A file no service reads gets the Unknown
    /// source type and an error text, which ImportFileValidation then reports.
    /// </summary>
    public class FileDetectionService
    {
        private readonly BlowFish2 _blowFish = new BlowFish2();

        public IEnumerable<ImportFile> DetectImportFiles(IEnumerable<string> filePaths)
        {
            return filePaths.Select(DetectImportFile).ToList();
        }

        public ImportFile DetectImportFile(string filePath)
        {
            var file = new ImportFile(filePath);
            try
            {
                var name = Path.GetFileName(filePath).ToLowerInvariant();
                if (name.EndsWith(".csv"))
                    Set(file, CPImportService.DetectSourceType(File.ReadLines(filePath).FirstOrDefault()), AnalyzerType.CheckPoint);
                else if (name.EndsWith(".tar.gz") || name.EndsWith(".zip"))
                    DetectM500Archive(file);
                else if (name.EndsWith(".arc"))
                    DetectArchive(file, File.ReadAllBytes(filePath));
                else if (name.EndsWith(".bak") && ZipUtilities.IsZipFile(filePath))
                    DetectM500Archive(file);
                else if (name.EndsWith(".bak"))
                    Set(file, ImportSourceType.DP2_DB, AnalyzerType.None);
                else if (name.EndsWith(".db"))
                {
                    Set(file, ImportSourceType.M9_DB, AnalyzerType.None);
                    if (!M9ImportService.CheckDbVersion(filePath))
                        file.SourceTypeError = DsResources.Import_ErrorFileVersion;
                }
                else if (name.EndsWith(".enc"))
                    DetectEncrypted(file, name, File.ReadAllBytes(filePath));
                else if (File.ReadLines(filePath).FirstOrDefault()?.TrimStart().StartsWith("Analyst") == true)
                    Set(file, ImportSourceType.DP_900, AnalyzerType._900);
            }
            catch (Exception ex)
            {
                Log.Error($"Could not detect the import type of '{filePath}'.", ex);
                file.SourceType = ImportSourceType.Unknown;
            }

            if (file.SourceType == ImportSourceType.Unknown)
                file.SourceTypeError = DsResources.Validation_InvalidImportFileType;
            return file;
        }

        /// <summary>
        /// Tries the line formats in turn: DP900 (lines with CRC trailers), M9 (ASCII length prefixes), then the
        /// 500 RL and NH (byte length prefixes); any other .enc file is an M500 single export.
        /// </summary>
        private void DetectEncrypted(ImportFile file, string name, byte[] data)
        {
            var dp900 = TryRead(() => DataPro900ImportService.DecryptLines(_blowFish, data, 4));
            if (dp900?.FirstOrDefault()?.TrimStart().StartsWith("Analyst") == true)
            {
                Set(file, ImportSourceType.DP_900, dp900.Any(l => l.Contains("5310C")) ? AnalyzerType._5310C : AnalyzerType._900);
                return;
            }

            var m9 = TryRead(() => M9Lines(data, 7));
            if (m9 != null && m9[0].Contains("Analyzer") || m9?[0].Contains("分析") == true)
            {
                file.AnalyzerType = m9.Take(2).Any(l => l.Contains("5310")) ? AnalyzerType.M5310C : AnalyzerType.M9;
                file.AnalyzerSerialNumber = m9[2].Split('=')[1].Trim();
                var language = ImportUtilities.GetLanguageFromM9HeaderTag(m9[0]);
                file.CultureInfo = LanguageManager.GetCulture(language);
                var byName = name.Contains("error") ? ImportSourceType.M9_Error_History
                    : name.Contains("audit") ? ImportSourceType.M9_Audit_History
                    : name.Contains("cal") ? ImportSourceType.M9_Calibration_History
                    : name.Contains("ver") ? ImportSourceType.M9_Verification_History
                    : name.Contains("val") ? ImportSourceType.M9_Validation_History
                    : ImportSourceType.M9_Data_History;
                // The header's column titles tell the kind of history, and M9ImportService's check passes only the
                // kind whose titles they are, from a supported firmware. The three protocol histories share their
                // titles, so the name tells them apart; a refused file keeps the kind its name suggests.
                var protocols = byName == ImportSourceType.M9_Verification_History || byName == ImportSourceType.M9_Validation_History
                    ? byName : ImportSourceType.M9_Calibration_History;
                var version = new Version(m9[1].Split('=')[1].Trim());
                var kind = new[] { ImportSourceType.M9_Data_History, ImportSourceType.M9_Error_History, ImportSourceType.M9_Audit_History, protocols }
                    .FirstOrDefault(k => M9ImportService.CheckFwVersion(m9, k, version, language));
                file.SourceType = kind == ImportSourceType.None ? byName : kind;
                if (kind == ImportSourceType.None)
                    file.SourceTypeError = DsResources.Import_ErrorFileVersion;
                return;
            }

            List<string> Lines(int count) => TryRead(() =>
            {
                var bytes = data.ToList();
                var pos = 0;
                var rows = new List<string>();
                while (pos < bytes.Count && rows.Count < count)
                    rows.Add(ImportUtilities.GetDecryptedLine(_blowFish, ref bytes, ref pos));
                return rows;
            });
            var header = Lines(8);
            if (header != null && header.Count > 1 && header[1].Contains("500 RL"))
            {
                Set(file, header.Any(l => l.IndexOf("Calibration", StringComparison.OrdinalIgnoreCase) >= 0)
                    ? ImportSourceType.FHRL_Calibration_History : ImportSourceType.FHRL_Data_History,
                    header[1].Contains("500 RLe") ? AnalyzerType.FHRLe : AnalyzerType.FHRL);
                return;
            }

            // The NH (900 and 5310C) header, as NHImportService reads it: the analyzer on line 1 and the date on
            // line 6, or, in an audit trail, on lines 0 and 5. A protocol history frames each protocol's title in the
            // dashed lines NHParser looks for.
            var audit = header?.Count > 6 && header[5].TrimStart().StartsWith("Date:");
            if ((audit || header?.Count > 6 && header[6].TrimStart().StartsWith("Date:")) && header.Take(2).Any(l => l.Contains("900") || l.Contains("5310")))
            {
                Set(file, audit ? ImportSourceType.M900_Audit_Trail
                    : Lines(int.MaxValue).Any(l => l.StartsWith("---")) ? ImportSourceType.M900_Calibration_History : ImportSourceType.M900_Data_History,
                    header.Take(2).Any(l => l.Contains("5310")) ? AnalyzerType._5310C : AnalyzerType._900);
                file.AnalyzerSerialNumber = header[audit ? 3 : 4].Split('=')[1].Trim();
                return;
            }

            var fileType = new M500ImportUtilities().GetImportFileTypeFromName(Path.GetFileName(file.FilePath));
            if (fileType != M500ImportFileType.NONE)
            {
                Set(file, ImportSourceType.M500_Single_File, AnalyzerType.M500);
                file.ImportFileType = fileType;
                file.FileVersion = M500ImportService.ParseFileVersion(Path.GetFileName(file.FilePath));
                var constants = Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(file.FilePath)), SystemConstants + "*.enc").FirstOrDefault();
                SetM500Analyzer(file, constants, constants == null ? null
                    : new M500ImportUtilities().GetSingleFileEncryptedData(new ImportFile(constants) { SourceType = ImportSourceType.M500_Single_File }));
            }
        }

        private static readonly string SystemConstants = M500ImportFileType.SYSTEM_CONSTANTS.PrefixFileName();

        /// <summary>
        /// A vault backup or .tar.gz of an M500: its analyzer stands in its systemConstants entry.
        /// </summary>
        private static void DetectM500Archive(ImportFile file)
        {
            file.SourceType = ImportSourceType.M500_Zip;
            var entries = ZipUtilities.IsGZTarFile(file.FilePath) ? ZipUtilities.ExtractGZTarArchive(file.FilePath, new List<string> { string.Empty })
                : ZipUtilities.ExtractZipArchive(file.FilePath, new List<string> { SystemConstants });
            var constants = entries.FirstOrDefault(e => Path.GetFileName(e.Key).StartsWith(SystemConstants));
            SetM500Analyzer(file, constants.Key, constants.Value);
        }

        /// <summary>
        /// An M500's data files don't name their analyzer: its serial and type (M500 or M500e) stand in the
        /// systemConstants file exported with them, else in the vault_&lt;serial&gt;_ name that M500ImportService gives
        /// the backup it takes from an analyzer.
        /// </summary>
        private static void SetM500Analyzer(ImportFile file, string constantsName, byte[] constants)
        {
            var container = new M500ImportContainer();
            if (constants != null)
                M500RecordBuilderFactory.Create(M500ImportFileType.SYSTEM_CONSTANTS, M500ImportService.ParseFileVersion(constantsName)).FillContainer(constants, container, out _);
            var vault = Regex.Match(Path.GetFileName(file.FilePath), @"^vault_(.+)_\d{4}(_\d\d){5}\.");
            file.AnalyzerType = container.SystemConstants.FirstOrDefault()?.AnalyzerType ?? AnalyzerType.M500;
            file.AnalyzerSerialNumber = container.SystemConstants.FirstOrDefault()?.SerialNumber ?? (vault.Success ? vault.Groups[1].Value : null);
        }

        /// <summary>
        /// An M9 archive holds the analyzer's tables in M9 lines, as M9ImportService reads them; any other archive is
        /// a DataPro 2 one. Neither names its analyzer, which is entered in the dialog.
        /// </summary>
        private void DetectArchive(ImportFile file, byte[] data)
        {
            var rows = TryRead(() => M9Lines(data, int.MaxValue));
            if (rows != null && TryRead(() => M9Parser.ParseArchive(rows).Keys.ToList())?.Count > 0)
            {
                Set(file, ImportSourceType.M9_Archive, AnalyzerType.None);
                if (!M9ImportService.CheckArchiveTableVersions(file.FilePath, _blowFish))
                    file.SourceTypeError = DsResources.Import_ErrorFileVersion;
            }
            else
                Set(file, ImportSourceType.DP2_Archive, AnalyzerType.None);
        }

        private List<string> M9Lines(byte[] data, int count)
        {
            var pos = 0;
            var rows = new List<string>();
            while (pos < data.Length && rows.Count < count)
                rows.Add(ImportUtilities.GetM9DecryptedLine(_blowFish, data, ref pos));
            return rows;
        }

        private static List<string> TryRead(Func<List<string>> read)
        {
            try
            {
                return read();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void Set(ImportFile file, ImportSourceType sourceType, AnalyzerType analyzerType)
        {
            file.SourceType = sourceType;
            file.AnalyzerType = analyzerType;
        }
    }
}
