/*
 * Imports M500 and M500e analyzer history into the database. The history comes from encrypted
 * files on disk, from zip or .tar.gz archives of them, or from the analyzer's /data directory
 * copied over SCP and zipped. Import and ImportFromAnalyzer pass archives to ImportZipFile and
 * single files to ImportSingleFile. Both read method records first, then call ImportResults, which
 * parses the bytes into an M500ImportContainer through M500RecordBuilderFactory and passes it to
 * SaveData. SaveData turns each kind of parsed record into entities and saves them, and SetResult
 * records each file's outcome, which archives combine into one result. GetAnalyzerDetails
 * separately asks an analyzer over TCP for its serial number and model.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Zip;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Parsing;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import.Factory.M500;
using SelvaRa.Services.Import.Utilities;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using SelvaRa.Localization;

namespace SelvaRa.Services.Import
{
    /// <summary>
    /// Uses state inherited from ImportServiceBase. _token is checked for cancellation, _progress
    /// receives reporting calls (with null checks at most call sites), and _timeZone is passed to
    /// every record builder and to each vial's Fill call.
    /// </summary>
    public class M500ImportService : ImportServiceBase
    {
        #region Fields

        /// <summary>
        /// Flush times used when no method record gives one. They are 120 for fast flush and 300 (5
        /// * 60) for normal flush. CreateVialResults and CreateProtocolResults both fall back to
        /// them.
        /// </summary>
        private const int DefaultFastFlushTime = 120;
        private const int DefaultNormalFlushTime = 5 * 60;
        /// <summary>
        /// These number rules and the en-US culture are used only to normalise summary values in
        /// CreateProtocolResults. They accept surrounding spaces, a sign, a decimal point,
        /// thousands separators and an exponent, so " 1,234.5 " parses as 1234.5.
        /// </summary>
        NumberStyles style;
        CultureInfo culture;
        /// <summary>
        /// Shared helper for filtering entry names by selected data type, mapping names to file
        /// types, reading single encrypted files and mapping file types to result summary types.
        /// </summary>
        private M500ImportUtilities _hvUtils;

        #endregion

        #region Constructors
        public M500ImportService()
        {
            _hvUtils = new M500ImportUtilities();
            // The style includes AllowExponent, so values such as "1.5E3" are accepted as 1500
            // rather than kept as text.
            style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
            culture = CultureInfo.CreateSpecificCulture("en-US");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Imports each file in analyzer and data-group order and returns whether all of them
        /// worked. Support files and files with no ImportFileType are left out of the returned
        /// check. A file whose ImportResult is still null counts as a success.
        /// </summary>
        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            _timeZone = null;
            // One file of any other analyzer type rejects the whole batch before anything is
            // imported, and the method returns false.
            var invalidAnalyzerFiles = importFiles.Where(x => x.AnalyzerType != AnalyzerType.M500 && x.AnalyzerType != AnalyzerType.M500e).ToList();

            if (invalidAnalyzerFiles.Any())
            {
                Log.Error($"Invalid Analyzer Types found: {string.Join<ImportFile>(",", invalidAnalyzerFiles)} | Valid type is HV");
                return false;
            }


            // Method-list files are collected from the full input before ordering. Any
            // data-history file can then use the method files of the same analyzer type and serial
            // number, wherever those files sit in the import order.
            var methodFiles = importFiles.Where(x => x.ImportFileType == M500ImportFileType.METHOD_LIST).ToList();
            // OrderFilesForImport puts method lists and other ungrouped files first and signatures
            // last. Protocol-producing files are therefore saved before the iButton and signature
            // files that look up stored protocols.
            importFiles = OrderFilesForImport(importFiles);

            ForEachImportFile(importFiles, _token, delegate (ImportFile importFile)
            {
                Log.Info("Importing file: " + importFile.FilePath);
                // An archive is imported whatever types are selected at this level. The selection
                // is applied inside ImportZipFile, to the names of the archive's entries.
                if (importFile.SourceType == ImportSourceType.M500_Zip)
                {
                    ImportZipFile(importFile, selectedDataTypes);
                }
                else if (_hvUtils.IsSelectedType(importFile.ImportFileType.Value, selectedDataTypes))
                {
                    List<ImportFile> methods = null;
                    // Only data-history files receive method files. Their method records supply
                    // the flush times for the vial results built from them.
                    if (importFile.ImportFileType?.DataGroupType() == ImportDataType.Data_History)
                    {
                        methods = methodFiles.Where(x => x.AnalyzerType == importFile.AnalyzerType && x.AnalyzerSerialNumber == importFile.AnalyzerSerialNumber).ToList();
                    }
                    // A methods list that is null or empty makes ImportSingleFile import without
                    // method records, so its vials use the default flush times.
                    ImportSingleFile(importFile, methods);
                }
                // Runs for every file, including those skipped because their type isn't selected,
                // so the progress count covers the whole list.
                _progress.FileImportComplete();
            });

            // The ?. on ImportResult makes a file that never got a result pass the All check. Only
            // an explicit Success of false fails the run.
            return importFiles.Where(x => x.ImportFileType.HasValue && !M500EnumMappings.IsSupportFile(x.ImportFileType.Value)).All(p => p.ImportResult?.Success != false);
        }

        /// <summary>
        /// Parses a method-list file into method records with the builder chosen for the file
        /// version. An unsupported version is logged, and the empty container's list is returned
        /// instead of an error. The bad-record count is ignored here.
        /// </summary>
        private List<M500MethodRecord> GetMethods(byte[] methodData, int fileVersion)
        {
            M500ImportContainer container = new M500ImportContainer();
            try
            {
                // Any exception other than NotSupportedException propagates to the caller, which
                // for archives is ImportZipFile running inside the import loop.
                M500RecordBuilderFactory.Create(M500ImportFileType.METHOD_LIST, @fileVersion, _timeZone).FillContainer(methodData, container, out int badRecords);
            }
            catch (NotSupportedException ex)
            {
                Log.Error("Methods file is unsupported version. " + ex.Message);
            }
            return container.MethodRecords;
        }

        /// <summary>
        /// Sorts by analyzer type, then by data-group rank. Ungrouped files rank 0, data history 1,
        /// calibration 2, verification 3, validation 4, audit trail 5, error history 6, iButton 7
        /// and signatures 8. OrderBy is stable, so files of equal rank keep their input order. For
        /// example, a signature file, a calibration file and a method list of one analyzer end up
        /// as method list, calibration, signature.
        /// </summary>
        private List<ImportFile> OrderFilesForImport(IEnumerable<ImportFile> importFiles)
        {
            return importFiles.OrderBy((p) => p.AnalyzerType).ThenBy(p =>
            {
                switch (p.ImportFileType?.DataGroupType())
                {
                    case ImportDataType.Data_History:
                        return 1;
                    case ImportDataType.Calibration_History:
                        return 2;
                    case ImportDataType.Verification_History:
                        return 3;
                    case ImportDataType.Validation_History:
                        return 4;
                    case ImportDataType.Error_History:
                        // Error history ranks 6 and audit trail 5, so audit trails are imported
                        // before error history even though this case comes first in the switch.
                        return 6;
                    case ImportDataType.Audit_Trail:
                        return 5;
                    case ImportDataType.IButton_History:
                        return 7;
                    case ImportDataType.Signatures:
                        return 8;
                    default:
                        return 0;
                }
            }).ToList();
        }

        /// <summary>
        /// Starts a progress step whose label is the localized text for the file's data group,
        /// filled with the analyzer type's display name. Types not listed use "{0}", so the label
        /// is just that name.
        /// </summary>
        private void StartImportFileProgressStep(ImportFile file)
        {
            var name = string.Empty;
            switch (file.ImportFileType?.DataGroupType())
            {
                case ImportDataType.Data_History:
                    name = DsResources.Import_AnalyzerDataHistory;
                    break;
                case ImportDataType.Calibration_History:
                    name = DsResources.Import_AnalyzerCalibrations;
                    break;
                case ImportDataType.Verification_History:
                    name = DsResources.Import_AnalyzerVerifications;
                    break;
                case ImportDataType.Validation_History:
                    name = DsResources.Import_AnalyzerValidations;
                    break;
                case ImportDataType.Error_History:
                    name = DsResources.Import_AnalyzerErrorHistory;
                    break;
                case ImportDataType.Audit_Trail:
                    name = DsResources.Import_AnalyzerAuditTrails;
                    break;
                case ImportDataType.Signatures:
                    name = DsResources.Import_AnalyzerSignatures;
                    break;
                case ImportDataType.IButton_History:
                    name = DsResources.Import_AnalyzerVialSets;
                    break;
                default:
                    name = "{0}";
                    break;
            }
            _progress?.StartStep(string.Format(name, EnumNames.GetName(file.AnalyzerType)));
        }

        /// <summary>
        /// Imports every selected entry of an archive as its own ImportFile, then writes one
        /// combined result onto the archive's ImportFile. The analyzer argument is passed only by
        /// ImportFromAnalyzer and is used only for the progress display name.
        /// </summary>
        private void ImportZipFile(ImportFile importFile, ImportDataType selectedDataTypes, ImportAnalyzer analyzer = null)
        {
            string zipFilePath = importFile.FilePath;
            // A .tar.gz is read into memory whole, its .enc files by name wherever they sit; a zip entry by entry.
            var tarFiles = ZipUtilities.IsGZTarFile(zipFilePath) ? ZipUtilities.ExtractGZTarArchive(zipFilePath, new List<string> { string.Empty })
                .ToDictionary(p => Path.GetFileName(p.Key), p => p.Value) : null;
            // For a .tar.gz the names are the dictionary keys, which are bare file names. For a
            // zip they are the archive's entry names, and the same names are used later to extract
            // each entry.
            List<string> filenames = tarFiles?.Keys.ToList() ?? ZipUtilities.ExtractZipArchiveNames(zipFilePath);
            // Only entries whose names map to a selected data type are kept. The method list is
            // looked up separately from the unfiltered names, so methods are read even when they
            // aren't selected.
            List<string> extractedFiles = _hvUtils.GetFilteredFilenames(filenames, selectedDataTypes);

            var name = analyzer?.Name;
            // The analyzer's name is used when it has one. Otherwise the name is built from its
            // type and serial number.
            if (analyzer != null && string.IsNullOrEmpty(name))
            {
                name = StringFormat.Analyzer(analyzer.Type, analyzer.SerialNumber);
            }

            // The step count is one per selected entry plus one for the method step started next.
            _progress?.StartFileImport(importFile, extractedFiles.Count + 1, name);
            _progress?.StartStep(string.Format(DsResources.Import_AnalyzerMethodData, EnumNames.GetName(importFile.AnalyzerType)));
            // Case-insensitive match on the method-list file-name prefix. LastOrDefault picks the
            // last matching entry in archive order when there are several.
            var methodsFile = filenames.LastOrDefault(file => file.StartsWith(M500ImportFileType.METHOD_LIST.PrefixFileName(), StringComparison.OrdinalIgnoreCase));
            List<M500MethodRecord> methods = null;
            if (!string.IsNullOrEmpty(methodsFile))
            {
                // For a .tar.gz the data comes from the in-memory dictionary. For a zip the single
                // entry is extracted.
                var methodData = tarFiles?[methodsFile] ?? ZipUtilities.ExtractFileFromZipArchive(zipFilePath, methodsFile);
                // The version comes from the entry name's vNNN.enc suffix and picks the builder in
                // GetMethods. A name without a suffix gives version 0.
                var version = ParseFileVersion(methodsFile);
                methods = GetMethods(methodData, version);
            }
            // Closes the method step whether or not a method file was found.
            _progress.StepComplete();

            // Each entry becomes an ImportFile that takes the archive's analyzer type, serial
            // number, culture and firmware version. It is marked as a single file, so these
            // entries never reach the archive branch again.
            var dataFiles = extractedFiles.Select(filename =>
            {
                var importFileType = _hvUtils.GetImportFileTypeFromName(filename);
                int version = ParseFileVersion(filename);
                return new ImportFile(filename)
                {
                    AnalyzerType = importFile.AnalyzerType,
                    ImportFileType = importFileType,
                    CultureInfo = importFile.CultureInfo,
                    AnalyzerSerialNumber = importFile.AnalyzerSerialNumber,
                    FileVersion = version,
                    SourceType = ImportSourceType.M500_Single_File,
                    FirmwareVersion = importFile.FirmwareVersion
                };
            });

            // ToList in OrderFilesForImport materialises the lazy Select. The ImportFile objects
            // given results in the loop below are therefore the same ones read when combining
            // results afterwards.
            dataFiles = OrderFilesForImport(dataFiles);
            foreach (var file in dataFiles)
            {
                StartImportFileProgressStep(file);
                // Entry names are used as keys as they stand. For tar archives these are the bare
                // file names the dictionary was keyed by.
                var fileData = tarFiles?[file.FilePath] ?? ZipUtilities.ExtractFileFromZipArchive(zipFilePath, file.FilePath);
                if (fileData != null)
                {
                    ImportResults(file, fileData, methods, _progress);
                }
                else
                {
                    SetResult(file, false, ImportAction.NotExecuted, DsResources.Import_ErrorExtracting);
                }

                _progress?.StepComplete();
            }

            // With no selected entries, All returns true, the action stays NotExecuted and the
            // error is empty, so the archive is reported as a success.
            var success = dataFiles.All(p => p.ImportResult.Success);
            // Combines the entries' actions into one set of flags. Once an earlier entry has added
            // data, a later NotExecuted entry also adds PartialAddOrUpdate. For example, Added
            // followed by NotExecuted gives Added | PartialAddOrUpdate. NotExecuted followed by
            // Added only combines the two flags.
            var action = dataFiles.Aggregate(ImportAction.NotExecuted, (prev, curr) =>
            {
                if (prev.HasFlag(ImportAction.Added) && curr.ImportResult?.Action == ImportAction.NotExecuted)
                {
                    return prev | ImportAction.PartialAddOrUpdate;
                }
                return prev | curr.ImportResult.Action;
            });
            // Each distinct error text appears once, joined with ", ", so ten entries with the
            // same bad-record message give one message.
            var error = string.Join(", ", dataFiles.Where(p => !string.IsNullOrEmpty(p.ImportResult.Error))
                    .Select(p => p.ImportResult.Error).Distinct());

            SetResult(importFile, success, action, error);
        }

        /// <summary>
        /// Imports one encrypted file. When method files are given, only the one with the latest
        /// LastWriteTime on disk is parsed. Its version comes from that file's FileVersion, not
        /// from its name.
        /// </summary>
        private void ImportSingleFile(ImportFile importFile, List<ImportFile> methodFiles = null)
        {
            _progress?.StartFileImport(importFile, 1);
            List<M500MethodRecord> methods = null;
            if (methodFiles != null && methodFiles.Any())
            {
                // LastWriteTime is read from the file system, so method files with equal times
                // keep the order they had in the list, and the last of them is used.
                var lastModified = methodFiles.OrderBy(p => new FileInfo(p.FilePath).LastWriteTime).Last();
                var methodsData = _hvUtils.GetSingleFileEncryptedData(lastModified);
                methods = GetMethods(methodsData, lastModified.FileVersion);
            }

            // The file's progress step starts only after the methods are loaded, so method loading
            // isn't counted as a step here.
            StartImportFileProgressStep(importFile);

            var fileData = _hvUtils.GetSingleFileEncryptedData(importFile);
            // Data that cannot be read gives the file a failed result.
            if (fileData != null)
            {
                ImportResults(importFile, fileData, methods, _progress);
            }
            else
            {
                SetResult(importFile, false, ImportAction.NotExecuted, DsResources.Import_ErrorLoading);
            }

            _progress?.StepComplete();
        }

        /// <summary>
        /// Parses a file's bytes and saves the container, then always ends with SetResult. Every
        /// exception is turned into an error text and a result rather than passed up. Methods are
        /// copied into the container first, so data-history vials can look up their flush times by
        /// MethodKey.
        /// </summary>
        private void ImportResults(ImportFile importFile, byte[] fileData, List<M500MethodRecord> methods, ImportProgress progress)
        {
            var success = false;
            var action = ImportAction.NotExecuted;
            string error = null;
            bool loaded = false;

            try
            {
                var container = new M500ImportContainer();
                // A null methods list leaves MethodRecords empty, so every data-history vial uses
                // the default flush times.
                if (methods != null)
                {
                    container.MethodRecords.AddRange(methods);
                }

                var subProgress = progress?.StartAggregateSubProgress();
                // Reports three positions, 0 to 2: reading at 0, saving at 1 and done at 2.
                subProgress?.Report(new ProgressData(0, null, DsResources.Import_ReadingFile, 2));
                // The builder is chosen by file type and version. An unsupported pair throws
                // NotSupportedException, which is caught below as a version error.
                M500RecordBuilderFactory.Create(importFile.ImportFileType.Value, importFile.FileVersion, _timeZone).FillContainer(fileData, container, out int badRecords);
                // Only bad records means the container came out empty, and the file gets the
                // only-bad-records message. Some good records as well means the bad-records
                // message plus PartialAddOrUpdate, and saving still goes ahead.
                if (badRecords > 0)
                {
                    error = DsResources.Import_ErrorOnlyBadRecords;
                    if (!container.IsEmpty)
                    {
                        error = DsResources.Import_ErrorBadRecords;
                        action |= ImportAction.PartialAddOrUpdate;
                    }
                }
                // Marks the point after which a general exception counts as a save error rather
                // than a load error.
                loaded = true;
                subProgress?.Report(new ProgressData(1, DsResources.Import_SavingData));

                // action is passed by reference, so flags set above, such as PartialAddOrUpdate,
                // are kept and combined with the flags from each saved section.
                success = SaveData(importFile.AnalyzerSerialNumber, importFile.AnalyzerType, importFile.FirmwareVersion, container, ref action, null);

                subProgress?.Report(new ProgressData(2));

                // SaveData returns false only on cancellation. The Canceled flag is set only when
                // cancellation actually stopped the save, not when it arrived after a complete
                // save.
                if (_token.IsCancellationRequested && !success)
                {
                    action |= ImportAction.Canceled;
                }
            }
            catch (NotSupportedException ex)
            {
                Log.Error(this, $"File {importFile.FilePath} is an unsupported version.", ex);
                error = DsResources.Import_ErrorFileVersion;
            }
            catch (AnalyzerLicenseException ex)
            {
                Log.Error(this, $"Not enough analyzer licenses. ({ex.AdditionalLicensesRequired})", ex);
                error = string.Format(DsResources.Import_ErrorAnalyzerLicenses, ex.AdditionalLicensesRequired);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in ImportResultFile()", ex);

                // loaded tells a parse failure (loading error) from a failure in SaveData (saving
                // error).
                error = loaded ? DsResources.Import_ErrorSaving : DsResources.Import_ErrorLoading;
                // If some records were already added before the failure, the result also says the
                // add was partial.
                if (action.HasFlag(ImportAction.Added))
                {
                    action |= ImportAction.PartialAddOrUpdate;
                }
            }

            SetResult(importFile, success, action, error);
        }

        /// <summary>
        /// Opens a TCP session with the analyzer on port 59000 and sends GSN for the serial number,
        /// then GIT for the model. It returns null when the connection fails, when GSN is refused,
        /// or when a later exception leaves no analyzer built.
        /// </summary>
        public static ImportAnalyzer GetAnalyzerDetails(IPAddress analyzerAddress)
        {
            // Replies are comma-separated. Callers take the last field of the last data line
            // returned by Query.
            string[] GetParts(string responseLine)
            {
                return responseLine.Split(',');
            }

            const int port = 59000;

            var analyzerEP = new IPEndPoint(analyzerAddress, port);
            using (var client = new TcpClient())
            {
                // A 2-second receive timeout makes a silent analyzer raise an exception from
                // ReadLine instead of blocking. That exception is logged below and the result
                // stays null.
                client.Client.ReceiveTimeout = 2 * 1000;
                ImportAnalyzer analyzer = null;
                try
                {
                    client.Connect(analyzerEP);
                    var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                    var writer = new StreamWriter(client.GetStream(), Encoding.UTF8);

                    string serial = null;
                    try
                    {
                        // A NAK for GSN ends the session early with null. The finally block still
                        // runs and sends CTC, since the connection is still open.
                        var (success, lines) = Query("GSN", new string[] { }, reader, writer);
                        if (!success)
                        {
                            Log.Error("M500 Import - no ACK for GSN");
                            return null;
                        }
                        // The serial number is the last field, left-padded with zeros to four
                        // characters. For example, a reply field "12" gives "0012", and "12345" is
                        // kept as it is.
                        serial = GetParts(lines.Last()).Last().PadLeft(4, '0');
                        Log.Info("M500 Import - got serial number: " + serial);

                        var (si, ti) = Query("GIT", new string[] { }, reader, writer);
                        if (si)
                        {
                            var instrumentType = GetParts(ti.Last()).Last();
                            // Model code "2" maps to M500e. "0" and any other code map to M500.
                            analyzer = new ImportAnalyzer(analyzerEP.Address, serial, instrumentType == "0" ? AnalyzerType.M500 :
                                instrumentType == "2" ? AnalyzerType.M500e : AnalyzerType.M500);
                        }
                        else
                        {
                            // If GIT is refused, the analyzer is still returned with the serial
                            // number it reported, as an M500.
                            analyzer = new ImportAnalyzer(analyzerEP.Address, serial, AnalyzerType.M500);
                        }

                        // On the normal path the streams and connection are closed here, before
                        // the finally block looks at the connection.
                        reader.Dispose();
                        writer.Dispose();
                        client.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Communication error during M500 session.", ex);
                    }
                    finally
                    {
                        // CTC is sent with the serial number only when the connection is still
                        // open on leaving the try. This happens after the GSN refusal return or
                        // after a communication error. The serial number is null if GSN never
                        // completed.
                        if (client.Connected)
                        {
                            try
                            {
                                Query("CTC", new string[] { serial }, reader, writer);
                                reader.Dispose();
                                writer.Dispose();
                                client.Close();
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Failed to close M500 T&C session.", ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Connection failures are logged as warnings, and null is returned.
                    Log.Warn("Failed to connect to analyzer.", ex);
                }

                return analyzer;
            }
        }

        /// <summary>
        /// Copies the analyzer's /data directory into a fresh temp folder over SCP and zips only
        /// its .enc files into m500_zip. It then imports that zip as an M500 archive and deletes
        /// both folders. The import outcome, or a failure result, is left on analyzer.ImportResult.
        /// </summary>
        public void ImportFromAnalyzer(ImportAnalyzer analyzer, ImportDataType selectedDataTypes)
        {
            // The GUID makes the temp folder unique per call. The zip folder has a fixed name,
            // shared by all calls.
            var tempDir = Path.Combine(AppConstants.ApplicationTempDir, Guid.NewGuid().ToString());
            var zipDir = Path.Combine(AppConstants.ApplicationTempDir, "m500_zip");

            // Deletion failures are only logged, so cleanup problems never fail the import.
            void DeleteFolderAndContents(string path)
            {
                try
                {
                    Directory.Delete(path, true);
                }
                catch (Exception ex)
                {
                    Log.Warn($"Failed to delete M500 import folder: {path}. {ex.Message}");
                }
            }

            var successful = false;
            // The archive name carries the serial number and the local time to the second, in the
            // form vault_<serial>_yyyy_MM_dd_HH_mm_ss.bak.
            string filename = $"vault_{analyzer.SerialNumber}_{DateTime.Now:yyyy_MM_dd_HH_mm_ss}.bak";
            string zipPath = $"{zipDir}/{filename}";
            // Only the serial number, type and source type are set. The entries ImportZipFile
            // creates copy their culture and firmware version from this object, so those stay
            // unset.
            var archiveFile = new ImportFile(zipPath) { AnalyzerSerialNumber = analyzer.SerialNumber, AnalyzerType = analyzer.Type, SourceType = ImportSourceType.M500_Zip };

            _progress?.StartFileDownload(analyzer, 8);

            var conInfo = new ConnectionInfo(analyzer.Address.ToString(), "root", new PasswordAuthenticationMethod("root", "<password>"));

            try
            {
                _progress?.StartStep(DsResources.Progress_TransferringFiles);

                using (var client = new Renci.SshNet.ScpClient(conInfo))
                {
                    // A leftover folder with the same name is removed first, so the download
                    // starts into an empty folder.
                    if (Directory.Exists(tempDir))
                    {
                        DeleteFolderAndContents(tempDir);
                    }
                    Directory.CreateDirectory(tempDir);


                    client.Connect();
                    // The whole remote /data directory is copied into the temp folder before
                    // anything is filtered.
                    client.Download("/data", new DirectoryInfo(tempDir));
                    client.Disconnect();
                }

                _progress?.StepComplete();

                _progress?.StartStep(DsResources.Progress_PackagingFiles);

                if (!Directory.Exists(zipDir))
                {
                    Directory.CreateDirectory(zipDir);
                }

                // Only files whose names match the regex ".+\.enc" are packed. The returned flag
                // decides whether the import below runs at all.
                successful = ZipUtilities.ZipDirectory(tempDir, zipPath, false, fileFilter: ".+\\.enc");

                _progress?.StepComplete();

                // The raw download is removed as soon as the zip exists, before importing.
                if (Directory.Exists(tempDir))
                {
                    DeleteFolderAndContents(tempDir);
                }

                _progress?.FileDownloadComplete();

                // The archive is imported only if packaging worked and the user hasn't cancelled.
                // The analyzer then gets the same ImportResult that ImportZipFile set on the
                // archive.
                if (!_token.IsCancellationRequested && successful)
                {
                    ImportZipFile(archiveFile, selectedDataTypes, analyzer);
                    analyzer.ImportResult = archiveFile.ImportResult;
                }

                // Errors deleting the zip file itself are ignored. The whole shared m500_zip
                // folder is then deleted with whatever else it holds.
                if (Directory.Exists(zipDir))
                {
                    try
                    {
                        File.Delete(zipPath);
                    }
                    catch
                    {
                    }
                    DeleteFolderAndContents(zipDir);
                }
            }
            catch (Exception ex)
            {
                // Any download, packaging or import exception is logged here and marks the run as
                // failed.
                Log.Error($"Failed to download data from analyzer {analyzer.Name}.", ex);
                successful = false;
            }
            
            // A failure result is added only when nothing set one. A result from an import that
            // finished before a later exception is kept.
            if (!successful && analyzer.ImportResult == null)
            {
                analyzer.ImportResult = new ImportResult(false, ImportAction.NotExecuted, DsResources.ImportResult_FailedToRetrieveData);
            }
        }

        // Create List of New Signatures
        private List<Signature> CreateSignatures(M500ImportContainer container, out int missingProtocols)
        {
            // Counts new signatures for which no stored protocol has a matching protocol key.
            // SaveData uses the count to flag missing related protocols.
            missingProtocols = 0;

            // Only signatures that the data service reports as new go on. The rest of the method
            // works on that subset only.
            var newSigs = ProtocolDataService.FindNewSignatureRecords(container.Signatures);

            // Each ProtocolKey string is parsed as a Guid. A key that isn't a valid Guid throws a
            // FormatException, which reaches ImportResults as a save error.
            var protocols = ProtocolDataService.FetchM500SignatureProtocols(newSigs.Select(p => new Guid(p.ProtocolKey)));

            var signatures = new List<Signature>();

            foreach (var sig in newSigs)
            {
                // Matches on the protocol extension's HvProtocolKey, the same key
                // CreateProtocolResults stores from each protocol record's Guid.
                var protocol = protocols.FirstOrDefault((pr) => pr.ProtocolResultExt?.HvProtocolKey == new Guid(sig.ProtocolKey));
                if (protocol != null)
                {
                    signatures.Add(new Signature
                    {
                        ProtocolResultId = protocol.ProtocolResultId,
                        Timestamp = sig.TimeStamp,
                        Reason = sig.Reason,
                        FullName = sig.UserName,
                        SourceType = 4,
                        Action = 10,
                        ImportKey = new Guid(sig.SignatureKey)
                    });
                }
                else
                {
                    missingProtocols++;
                }
            }

            return signatures;
        }

        // Create List of New Protocol results
        private List<ProtocolResult> CreateProtocolResults(string analyzerSerialNumber, AnalyzerType analyzerType, M500ImportContainer container, string firmwareVersion)
        {
            // Builds one ProtocolResult per new protocol record, with derived start and completion
            // times, numbered vial results and summary items. Any exception clears the list and is
            // rethrown, so no partial list is saved.
            var protocolResults = new List<ProtocolResult>();
            try
            {
                // The analyzer may be new. An AnalyzerId of 0 marks one not yet stored, and in
                // that case each entity below carries the analyzer object itself instead of only
                // the id.
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

                var chunkedRecords = new List<M500ProtocolRecord>();
                // The new-record lookup runs in batches of 1000. For example, 2500 records give
                // three calls, with 1000, 1000 and 500 records.
                foreach (var chunk in container.ProtocolRecords.AsEnumerable().Batch(1000))
                {
                    chunkedRecords.AddRange(ProtocolDataService.FindNewProtocolRecords<M500ProtocolRecord>(chunk, analyzer?.AnalyzerId));
                }
                // This slow flush value goes to the first vial of the next record that has vials.
                // It is then reset to the default, so only the first vial can get the 0 set for
                // TOC calibrations.
                var slowFlushTime = DefaultNormalFlushTime;
                foreach (var record in chunkedRecords)
                {
                    DateTimeOffset completedDate, startTime;
                    if (record.Vials.Count() > 0)
                    {
                        // This assumes the first vial has at least one rep time and the last vial
                        // has a completed date. A missing value throws, and all protocol results
                        // from the file are cleared before the exception is rethrown.
                        startTime = record.Vials.First().RepTimes.First().Value;
                        completedDate = record.Vials.Last().CompletedDate.Value;
                        // Derives the protocol start from the first rep time. For example, the
                        // default case with a first rep time of 10:20 gives a start of 10:10.
                        // Suitability, robustness and specificity ignore vial times and start 30
                        // minutes before the record timestamp, which also becomes their completion
                        // time.
                        switch (record.FileType)
                        {
                            case M500ImportFileType.SAMPLE_CONDUCTIVITY_VERIFICATION:
                            case M500ImportFileType.TOC_LINEARITY:
                            case M500ImportFileType.RESISTANCE_VERIFICATION:
                                //subtract from the first rep time so that the HV count is correct
                                startTime = startTime.AddSeconds(-8 * 65);
                                break;
                            case M500ImportFileType.MULTI_POINT_TOC_CALIBRATION:
                            case M500ImportFileType.SINGLE_POINT_TOC_CALIBRATION:
                                //subtract from the first rep time so that the HV count is correct
                                //also skip adding extra normal flush time, since we're subtracting 220 seconds twice
                                startTime = startTime.AddSeconds(-220);
                                slowFlushTime = 0;
                                break;
                            case M500ImportFileType.SYSTEM_SUITABILITY:
                            case M500ImportFileType.ROBUSTNESS:
                                completedDate = record.TimeStamp.Value;
                                startTime = completedDate.AddMinutes(-30);
                                break;
                            case M500ImportFileType.SPECIFICITY:
                                completedDate = record.TimeStamp.Value;
                                startTime = completedDate.AddMinutes(-30);
                                break;
                            default:
                                startTime = startTime.AddMinutes(-10);
                                break;
                        }
                    }
                    else // no vials, use record timestamp for dates
                    {
                        // Without vials, both dates come from the record timestamp. The start is
                        // 90, 70 or 50 minutes earlier for suitability, robustness and
                        // specificity, 30 seconds earlier for autozero, and 10 minutes earlier
                        // otherwise. For example, a robustness record stamped 12:00 runs from
                        // 10:50 to 12:00.
                        completedDate = record.TimeStamp.Value;
                        switch (record.FileType)
                        {
                            case M500ImportFileType.SYSTEM_SUITABILITY:
                                startTime = completedDate.AddMinutes(-90);
                                break;
                            case M500ImportFileType.ROBUSTNESS:
                                startTime = completedDate.AddMinutes(-70);
                                break;
                            case M500ImportFileType.SPECIFICITY:
                                startTime = completedDate.AddMinutes(-50);
                                break;
                            case M500ImportFileType.TOC_AUTOZERO:
                                startTime = completedDate.AddSeconds(-30);
                                break;
                            default:
                                startTime = completedDate.AddMinutes(-10);
                                break;
                        }

                    }
                    // The Guid is parsed from the record's Guid string. It is the HvProtocolKey
                    // that signatures and iButton vial sets later use to find this protocol.
                    var result = new ProtocolResult
                    {
                        ProtocolTypeId = (int)record.ProtocolTypeId,
                        Name = record.Name,
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        StartedDate = startTime,
                        CompletedDate = completedDate,
                        ImportKey = record.ImportKey,
                        ProtocolResultExt = new ProtocolResultExt
                        {
                            CompletionStatusId = record.CompletionStatusId,
                            MeasurementModeId = record.ProtocolModeId,
                            TocStandard = record.TocStandard,
                            RefCond = record.RefConductivity,
                            IsResistivity = record.IsResistivity,
                            HvProtocolKey = new Guid(record.Guid),
                            SystemResultTypeId = (int?)_hvUtils.GetResultSummaryTypeFromFileType(record.FileType, record.ProtocolModeId),
                            FirmwareVersion = firmwareVersion
                        }
                    };
                    // Step numbers start at 1 in order of completion date, or start date where the
                    // completion date is missing. CreateVialSets relies on these numbers, plus an
                    // offset, to match iButton vial data to vials.
                    short setNumber = 1;
                    foreach (var vial in record.Vials.OrderBy(p => p.CompletedDate ?? p.StartedDate))
                    {
                        var vialResult = new VialResult();
                        vialResult.StepNumber = setNumber++;
                        vialResult.VialResultExt = new VialResultExt();
                        vialResult.AnalyzerId = analyzer.AnalyzerId;
                        vialResult.Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null;
                        vialResult.FastFlushTime = DefaultFastFlushTime;
                        // Only the first vial gets the slowFlushTime carried in, possibly 0. Every
                        // later vial gets the default.
                        vialResult.SlowFlushTime = slowFlushTime;
                        slowFlushTime = DefaultNormalFlushTime;
                        // Each vial starts at the current startTime. The loop below then moves
                        // startTime to this vial's last rep time, so the next vial starts where
                        // this one's reps ended. For example, reps at 10:05 and 10:07 make the
                        // next vial start at 10:07.
                        vial.StartedDate = startTime;
                        vialResult.Fill(analyzerType, vial, _timeZone);
                        // The loop stops after Reps entries or at the first null rep time,
                        // whichever comes first. A null first rep time leaves startTime unchanged.
                        for (int i = 0; i < vial.Reps && vial.RepTimes.ElementAt(i) != null; i++)
                        {
                            startTime = vial.RepTimes.ElementAt(i).Value;
                        }

                        result.VialResults.Add(vialResult);
                    }

                    // Summary items are numbered from 1 in the order SummaryData gives them.
                    var sequence = 1;
                    foreach (var item in record.SummaryData)
                    {
                        string itemResult = item.Value?.Trim();
                        // Numeric summary values are normalised with en-US parsing and stored with
                        // the invariant culture's separators, which their readers expect. The
                        // analyzer's not-applicable sentinel becomes an empty string. Text values are
                        // kept trimmed as they are.
                        if (decimal.TryParse(itemResult, style, culture, out var dec))
                        {
                            if (ParseUtil.IsM500NAValue(dec))
                            {
                                itemResult = string.Empty;
                            }
                            else
                                itemResult = dec.ToString(CultureInfo.InvariantCulture);
                        }

                        result.ProtocolResultSummaryItems.Add(new ProtocolResultSummaryItem
                        {
                            Description = item.Key.Trim(),
                            Result = itemResult,
                            Order = sequence++,
                        });
                    }

                    protocolResults.Add(result);
                }
            }
            catch (Exception exception)
            {
                Log.Error(this, "Exception in CreateProtocolResults()", exception);
                // Clearing before rethrowing means the caller never sees part of a list.
                // ImportResults reports the exception as a save error.
                protocolResults.Clear();
                throw;
            }

            return protocolResults;
        }

        // Create List of New Vial Results
        private List<VialResult> CreateVialResults(string analyzerSerialNumber, AnalyzerType analyzerType, M500ImportContainer container)
        {
            // Builds one vial result per new data-history record, with a start time of completion
            // minus 3 minutes and flush times from the matching method. Errors clear the list and
            // are rethrown.
            var vialResults = new List<VialResult>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

                var chunkedHistories = new List<M500DataHistoryRecord>();
                var m500DataHistoryRecords = new List<M500DataHistoryRecord>();

                // Each batch of 1000 records is copied into the reused list and given its start
                // time before the new-record lookup runs. For example, a vial completed at 14:03
                // is given a start of 14:00.
                foreach (var chunk in container.SampleDataHistory.AsEnumerable().Batch(1000))
                {
                    // The list is cleared per batch, so each lookup receives only that batch's
                    // records.
                    m500DataHistoryRecords.Clear();
                    m500DataHistoryRecords.AddRange(chunk);
                    foreach (var record in m500DataHistoryRecords)
                    {
                        // A record whose vial has no completion date throws here. The exception
                        // ends the whole method through the catch below.
                        var startTime = record.Vial.CompletedDate.Value;
                        startTime = startTime.AddMinutes(-3);
                        record.Vial.StartedDate = startTime;
                    }
                    chunkedHistories.AddRange(ProtocolDataService.FindNewVialRecords<M500DataHistoryRecord>(m500DataHistoryRecords, analyzer?.AnalyzerId));
                }

                foreach (var record in chunkedHistories)
                {
                    // Looks up the method by MethodKey among the records ImportResults copied into
                    // the container. Without a match, the defaults of 120 and 300 are used.
                    var method = container.MethodRecords.FirstOrDefault(p => p.MethodKey == record.MethodKey);

                    var vialResult = new VialResult
                    {
                        StepNumber = 1,
                        VialResultExt = new VialResultExt(),
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        FastFlushTime = method?.FastFlushTime ?? DefaultFastFlushTime,
                        SlowFlushTime = method?.NormalFlushTime ?? DefaultNormalFlushTime
                    };
                    // The same 3-minute start is set again, so the vial passed to Fill has it
                    // whatever the lookup returned.
                    var startTime = record.Vial.CompletedDate.Value;
                    startTime = startTime.AddMinutes(-3);
                    record.Vial.StartedDate = startTime;
                    vialResult.Fill(analyzerType, record.Vial, _timeZone);
                    vialResults.Add(vialResult);
                }
            }
            catch (Exception exception)
            {
                Log.Error(this, "Exception in CreateVialResults()", exception);
                vialResults.Clear();
                throw;
            }

            return vialResults;
        }

        // Create List of New Audit results
        private List<DeviceAudit> CreateAuditResults(string analyzerSerialNumber, AnalyzerType analyzerType, M500ImportContainer container)
        {
            // Turns each new audit-trail record into a DeviceAudit for the analyzer, checking
            // stored records in batches of 1000. A record with no timestamp throws, which clears
            // the list and rethrows.
            var auditResults = new List<DeviceAudit>();
            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

                var chunkedRecords = new List<M500DeviceAuditRecord>();
                foreach (var chunk in container.AuditTrails.AsEnumerable().Batch(1000))
                {
                    chunkedRecords.AddRange(AuditDataService.FindNewRecords<M500DeviceAuditRecord>(chunk, analyzer?.AnalyzerId));
                }

                foreach (var record in chunkedRecords)
                {
                    var result = new DeviceAudit
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        ActionId = record.ActionTypeId,
                        FullName = record.UserName,
                        OldValue = record.OldValue,
                        NewValue = record.NewValue,
                        TimeStamp = record.TimeStamp.Value
                    };

                    auditResults.Add(result);
                }
            }
            catch (Exception exception)
            {
                Log.Error(this, "Exception in CreateAuditResults()", exception);
                auditResults.Clear();
                throw;
            }

            return auditResults;
        }

        // Create List of Device Error History
        private List<DeviceErrorHistory> CreateDeviceErrorHistory(string analyzerSerialNumber, AnalyzerType analyzerType, M500ImportContainer container)
        {
            // Works in two passes. New error records are turned into DeviceErrorHistory entities.
            // Acknowledged records that aren't new are then matched to stored entries, which get
            // the acknowledgement date and user copied in. The returned list mixes new entities
            // and updated stored ones, and SaveData saves them together.
            var deviceErrorHistory = new List<DeviceErrorHistory>();
            try
            {

                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

                //find new records
                var chunkedRecords = new List<M500ErrorHistoryRecord>();
                foreach (var chunk in container.ErrorHistories.AsEnumerable().Batch(1000))
                {
                    chunkedRecords.AddRange(DeviceErrorDataService.FindNewRecords(chunk, analyzer?.AnalyzerId));
                }
                foreach (var record in chunkedRecords)
                {
                    // An IcErrorCode of 0 is reported under the IC module. Otherwise the record's
                    // Mid is used as the module id, and the module is stored as a localization
                    // key.
                    var moduleId = record.IcErrorCode == 0 ? M500ModuleID.IC_MODULE : (M500ModuleID)record.Mid;
                    // ErrorCode is read through IErrorImportRecord, the same way the update pass
                    // reads it when matching records.
                    var errorCode = ((IErrorImportRecord)record).ErrorCode;

                    var result = new DeviceErrorHistory
                    {
                        AnalyzerId = analyzer.AnalyzerId,
                        Analyzer = analyzer.AnalyzerId == 0 ? analyzer : null,
                        EventDate = record.TimeStamp,
                        ErrorCode = errorCode,
                        InstanceId = (short?)record.Instance,
                        Module = moduleId.ToModuleLocalizationKey(),
                        AcknowledgedDate = record.AckTimestamp,
                        AcknowledgedBy = record.AckUserId,
                        ProtocolMode = (short?)record.ProtocolMode
                    };

                    deviceErrorHistory.Add(result);
                }

                //find updates on existing records
                foreach (var chunk in container.ErrorHistories.Except(chunkedRecords).Where(p => p.IsAcknowledged).Batch(1000))
                {
                    foreach (var item in DeviceErrorDataService.FindUpdatedRecords<M500ErrorHistoryRecord>(chunk, analyzer.AnalyzerId))
                    {
                        // Matches each stored entry back to its source record by rounded timestamp
                        // and error code. If nothing matches, First throws, which clears the list
                        // and rethrows.
                        var record = chunk.Where(x => item.EventDate == x.TimeStamp?.RoundTimestamp() && item.ErrorCode == ((IErrorImportRecord)x).ErrorCode).First();
                        item.AcknowledgedDate = record.AckTimestamp;
                        item.AcknowledgedBy = record.AckUserId;
                        deviceErrorHistory.Add(item);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(this, "Exception in CreateDeviceErrorHistory()", exception);
                deviceErrorHistory.Clear();
                throw;
            }

            return deviceErrorHistory;
        }

        // Check Set Type is valid for protocol type
        private bool ValidSetType(M500SystemProtocolResultType pType, M500VialSetType vType)
        {
            // Says whether an iButton set type belongs to a protocol's result type. Result types
            // not listed, and set types not listed for a result type, give false. For example,
            // SpTocCalibration accepts CALIBRATION_TOC_ONLY_VIAL_SET_1 or CALIBRATION_VIAL_SET_1,
            // while LowLevelSpTocCalibration accepts only the first.
            bool valid = false;

            switch (pType)
            {
                case M500SystemProtocolResultType.MpTocCalibration:
                    {
                        valid = vType == M500VialSetType.MP_TOC_CALIBRATION_VIAL_SET_2;
                        break;
                    }
                case M500SystemProtocolResultType.MpConductivityCalibration:
                    {
                        valid = vType == M500VialSetType.MP_COND_CALIBRATION_VIAL_SET;
                        break;
                    }
                case M500SystemProtocolResultType.CellCalibrationVerification:
                    {
                        valid = vType == M500VialSetType.MP_COND_CALIBRATION_VIAL_SET;
                        break;
                    }
                case M500SystemProtocolResultType.SpSampleConductivityCalibration:
                    {
                        valid = vType == M500VialSetType.SP_COND_CALIBRATION_VIAL_SET || vType == M500VialSetType.COND_LINEARITY_VIAL_SET_1;
                        break;
                    }
                case M500SystemProtocolResultType.ResistanceVerification:
                    {
                        valid = vType == M500VialSetType.VERIFY_ACCURACY_VIAL_SET;
                        break;
                    }
                case M500SystemProtocolResultType.SampleConductivityVerification:
                    {
                        valid = vType == M500VialSetType.CELL_CAL_VER_VIAL_SET || vType == M500VialSetType.COND_LINEARITY_VIAL_SET_2;
                        break;
                    }
                case M500SystemProtocolResultType.AccuracyPrecision:
                    {
                        valid = vType == M500VialSetType.VERIFY_ACCURACY_TOC_ONLY_VIAL_SET;
                        break;
                    }
                case M500SystemProtocolResultType.SpTocCalibration:
                    {
                        valid = vType == M500VialSetType.CALIBRATION_TOC_ONLY_VIAL_SET_1 || vType == M500VialSetType.CALIBRATION_VIAL_SET_1;
                        break;
                    }
                case M500SystemProtocolResultType.SdbsSuitability:
                case M500SystemProtocolResultType.SdbsSuitabilityWithConductivity:
                    {
                        valid = vType == M500VialSetType.SDBS_VIAL_SET;
                        break;
                    }
                case M500SystemProtocolResultType.Specificity:
                    {
                        valid = vType == M500VialSetType.SPECIFICITY_VIAL_SET;
                        break;
                    }
                case M500SystemProtocolResultType.LowLevelSpTocCalibration:
                    {
                        valid = vType == M500VialSetType.CALIBRATION_TOC_ONLY_VIAL_SET_1;
                        break;
                    }
                case M500SystemProtocolResultType.LowLevelAccuracyPrecision:
                    {
                        valid = vType == M500VialSetType.TOC_LINEARITY_VIAL_SET_1;
                        break;
                    }
                case M500SystemProtocolResultType.SystemSuitability:
                    {
                        valid = vType == M500VialSetType.SYSTEM_SUITABILITY_VIAL_SET;
                        break;
                    }
            }

            return valid;
        }

        // Create List of New Vial Sets
        private (List<VialResult>, List<ProtocolVialSet>) CreateVialSets(string analyzerSerialNumber, AnalyzerType analyzerType, M500ImportContainer container, ref int setsMissingProtocols, IProgress<ProgressData> progress = null)
        {
            // Groups iButton records by protocol key and finds the stored protocols for each batch
            // of 1000 keys. For each valid record it builds a ProtocolVialSet and copies per-vial
            // expiry, concentration, part and lot numbers onto up to four of the protocol's stored
            // vial results. It returns the changed vials and the new sets, which are saved
            // together.
            var vials = new List<VialResult>();
            var vialSets = new List<ProtocolVialSet>();

            try
            {
                var analyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerType);

                foreach (var chunk in container.ButtonRecords.GroupBy(p => p.ProtocolKeyGuid).Batch(1000))
                {
                    // Protocols must already be stored. Within one run, OrderFilesForImport puts
                    // the iButton file after the protocol-producing files.
                    var protocols = ProtocolDataService.FindProtocolsForVialSets(chunk.Select(p => p.Key), analyzer.AnalyzerId);

                    foreach (var setGroup in chunk)
                    {
                        var protocol = protocols.FirstOrDefault(p => p.ProtocolResultExt.HvProtocolKey == setGroup.Key);
                        if (protocol == null)
                        {
                            // Adds the number of records in the group, not one per group, because
                            // SaveData compares the total with the count of all iButton records.
                            setsMissingProtocols += setGroup.Count();
                            continue;
                        }

                        // A protocol that already has vial sets is skipped as a whole, so
                        // importing the same file again adds nothing.
                        if (protocol.ProtocolVialSets.Count > 0) //skip existing records
                        {
                            continue;
                        }

                        foreach (var record in setGroup)
                        {
                            byte order;
                            int offset;
                            // Order and offset place a set's four vials on step numbers offset+1
                            // to offset+4. Calibration set 1 and linearity set 1 cover steps 4 to
                            // 7, linearity set 2 covers 5 to 8, and every other type covers steps
                            // 1 to 4, as Order 1.
                            switch ((M500VialSetType)record.SetTypeId)
                            {
                                case M500VialSetType.CALIBRATION_VIAL_SET_1:
                                case M500VialSetType.COND_LINEARITY_VIAL_SET_1:
                                    order = 2;
                                    offset = 3;
                                    break;
                                case M500VialSetType.COND_LINEARITY_VIAL_SET_2:
                                    order = 2;
                                    offset = 4;
                                    break;
                                default:
                                    order = 1;
                                    offset = 0;
                                    break;
                            }

                            // A record whose set type doesn't fit the protocol's result type is
                            // skipped without being counted as missing.
                            if (ValidSetType((M500SystemProtocolResultType)protocol.ProtocolResultExt.SystemResultTypeId, (M500VialSetType)record.SetTypeId))
                            {
                                var vialSet = new ProtocolVialSet()
                                {
                                    ProtocolResultId = protocol.ProtocolResultId,
                                    Order = order,
                                    PartNumber = record.SetPartNumber,
                                    LotNumber = record.SetLotNumber,
                                    ExpirationDate = record.SetExpiration
                                };
                                vialSets.Add(vialSet);

                                var buttonStruct = new M500IButtonStruct();
                                var valid = true;
                                // If the record can't be converted, the vial set is still added
                                // but no vial details are copied.
                                if (buttonStruct.ConvertIButtonRecToStruct(record))
                                {
                                    for (int i = 1; i < 5; i++)
                                    {
                                        var vial = protocol.VialResults.FirstOrDefault(p => p.StepNumber == i + offset);
                                        // The struct only moves on when a vial is found. If step 3
                                        // is missing, the third vial's data goes to step 4. Once
                                        // GetNexVial returns false, the remaining steps are
                                        // skipped.
                                        if (vial != null && valid)
                                        {
                                            vial.ExpirationDate = buttonStruct.GetCurrentVialExpirationDate();
                                            vial.ConcentrationPpb = buttonStruct.GetCurrentVialConcentration();
                                            vial.PartNumber = buttonStruct.GetCurrentVialPartNumber();
                                            vial.LotNumber = buttonStruct.GetCurrentVialLotNumber();
                                            vials.Add(vial);
                                            valid = buttonStruct.GetNexVial();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(this, "Exception in CreateVialSets()", exception);
                // Like the other Create methods, errors are rethrown here. ImportResults then
                // reports a save error instead of silently saving nothing.
                throw;
            }

            return (vials, vialSets);
        }

        /// <summary>
        /// Saves the vial updates and the new vial sets in one transaction on a new context. If
        /// either save throws, the transaction is disposed without a commit, so neither is kept.
        /// The exception is logged and rethrown.
        /// </summary>
        private void SaveVialSets(List<VialResult> vials, List<ProtocolVialSet> sets)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    using (var transaction = context.Database.BeginTransaction())
                    {
                        ProtocolDataService.SaveVialResults(context, vials);
                        ProtocolDataService.SaveVialSets(context, sets);
                        transaction.Commit();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(this, "Exception in SaveVialSets()", exception);
                throw;
            }
        }

        /// <summary>
        /// Saves each kind of record the container holds, in a fixed order: protocol results, data
        /// history, audit trail, error history, vial sets, then signatures. Each section adds its
        /// action flags to the caller's action. It returns false only when cancellation is seen
        /// between sections. Sections saved before that point stay saved.
        /// </summary>
        private bool SaveData(string analyzerSerialNumber, AnalyzerType analyzerType, string firmwareVersion, M500ImportContainer container, ref ImportAction action, ImportProgress progress)
        {
            // An empty container becomes Empty only if no flags are set yet. This is the case when
            // a file contained only bad records, since ImportResults adds no flag then.
            if (!container.IsEmpty)
            {
                if (container.HasAnalyzerRecords)
                {
                    //Protocol Results - Protocols, Calibrations, Verifications, Validations
                    var protocolResults = CreateProtocolResults(analyzerSerialNumber, analyzerType, container, firmwareVersion);
                    // The action is derived from the built entities against the parsed records,
                    // before saving.
                    action |= GetImportAction(protocolResults, container.ProtocolRecords);
                    ProtocolDataService.SaveProtocolResults(protocolResults, progress?.StartAggregateSubProgress());
                }
                // Cancellation is checked only between sections. A section already started always
                // finishes saving.
                if (_token.IsCancellationRequested)
                    return false;

                if (container.HasDataHistory)
                {
                    //Vial Results - Data History
                    var vialResults = CreateVialResults(analyzerSerialNumber, analyzerType, container);
                    action |= GetImportAction(vialResults, container.SampleDataHistory);
                    ProtocolDataService.SaveVialResults(vialResults, progress?.StartAggregateSubProgress());
                }
                if (_token.IsCancellationRequested)
                    return false;

                if (container.HasAuditTrails)
                {
                    //Audit Trail results
                    var auditResults = CreateAuditResults(analyzerSerialNumber, analyzerType, container);
                    action |= GetImportAction(auditResults, container.AuditTrails);
                    AuditDataService.SaveDeviceAudits(auditResults, progress?.StartAggregateSubProgress());
                }
                if (_token.IsCancellationRequested)
                    return false;

                if (container.HasErrorHistory)
                {
                    //Device Errors/History
                    var errorHistory = CreateDeviceErrorHistory(analyzerSerialNumber, analyzerType, container);
                    var updates = 0;
                    // updates receives the number of stored error entries that got acknowledgement
                    // data. When it is above zero, an audit entry records that count with the
                    // analyzer type.
                    action |= GetImportAction(errorHistory, container.ErrorHistories, out updates);
                    DeviceErrorDataService.SaveDeviceErrors(errorHistory, progress?.StartAggregateSubProgress());

                    //Audit updated errors
                    if (updates > 0)
                        DsAuditTrail.Add(DsAuditEvent.ImportFiles,
                            ActiveSettings.Instance.CurrentUser,
                            string.Format(DsResources.Audit_ErrorRecordsUpdated, updates, analyzerType),
                            null, null, null, null
                        );
                }
                if (_token.IsCancellationRequested)
                    return false;

                if (container.HasButtonRecords)
                {
                    var setsMissingProtocols = 0;
                    //Vial Sets
                    var (vials, protocolSets) = CreateVialSets(analyzerSerialNumber, analyzerType, container, ref setsMissingProtocols);

                    // Starts from the action derived from the new sets against all iButton
                    // records. Missing protocols then add to that result or replace it.
                    var setAction = GetImportAction(protocolSets, container.ButtonRecords);
                    if (setsMissingProtocols > 0)
                    {
                        // If every iButton record lacked a protocol, the action is only
                        // MissingRelatedProtocols. For example, 5 of 5 missing gives
                        // MissingRelatedProtocols alone, while 2 of 5 keeps the set action and
                        // adds the flag.
                        if (setsMissingProtocols == container.ButtonRecords.Count)
                            setAction = ImportAction.MissingRelatedProtocols;
                        else
                            setAction |= ImportAction.MissingRelatedProtocols;
                    }

                    action |= setAction;

                    SaveVialSets(vials, protocolSets);
                }
                if (_token.IsCancellationRequested)
                    return false;

                if (container.HasSignatures)
                {
                    //Signatures results
                    var signatures = CreateSignatures(container, out int missingProtocols);
                    // Counted before saving. The audit entry is written only when at least one
                    // signature was built.
                    var added = signatures.Count();
                    var signatureAction = GetImportAction(signatures, container.Signatures);
                    if (missingProtocols > 0)
                    {
                        // Same rule as for vial sets: all signatures missing protocols replaces
                        // the action, some missing adds the flag.
                        if (missingProtocols == container.Signatures.Count)
                            signatureAction = ImportAction.MissingRelatedProtocols;
                        else
                            signatureAction |= ImportAction.MissingRelatedProtocols;
                    }
                    action |= signatureAction;
                    if (added > 0)
                    {
                        DsAuditTrail.Add(DsAuditEvent.ImportFiles,
                            ActiveSettings.Instance.CurrentUser,
                            string.Format(DsResources.Audit_SignaturesAdded, added, analyzerType),
                            null, null, null, null
                        );
                    }

                    // Signatures are saved after the audit entry is added.
                    SignatureDataService.SaveSignatures(signatures);
                }
            }
            else if (action == ImportAction.NotExecuted)
            {
                action = ImportAction.Empty;
            }

            // A section whose Create method fails has thrown to ImportResults. Only cancellation
            // gives false here.
            return true;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Reads the three digits after "v" at the end of a name ending in "enc". For example,
        /// "data_v012.enc" gives 12. Names without the pattern give 0, which is also the version
        /// the factory receives for them.
        /// </summary>
        internal static int ParseFileVersion(string filename)
        {
            var version = 0;
            var match = Regex.Match(filename, @"v(\d{3}).enc$");
            if (match.Success && !int.TryParse(match.Groups[1].Value, out version))
            {
                version = 0;
            }

            return version;
        }
        /// <summary>
        /// Sends a command line, with arguments in parentheses if given, and reads lines until one
        /// matches "CMD,&lt;digits or NAK&gt;,&lt;digits or ACK&gt;" in any case. The lines before
        /// that terminator are returned. The result is false only when the terminator holds NAK and
        /// a non-zero number.
        /// </summary>
        private static (bool, List<string>) Query(string cmd, string[] args, StreamReader reader, StreamWriter writer)
        {
            cmd = cmd.ToUpperInvariant();
            var arg = string.Empty;
            if (args != null && args.Length != 0)
            {
                // For example, args { "0012" } with CTC sends "CTC(0012)". No arguments sends just
                // "CTC".
                arg = "(" + string.Join(",", args) + ")";
            }

            writer.WriteLine(cmd + arg);
            // Flushing sends the command before the read below starts waiting. Without it, the
            // command could stay in the writer's buffer until the receive timeout.
            writer.Flush();

            var nak = 0;
            var done = false;
            var lines = new List<string>();

            // The command text is put into the pattern as it is, so only the reply to this command
            // ends the loop. Other lines are collected as data.
            var regex = new Regex(cmd + @",(\d+|NAK),(\d+|ACK)", RegexOptions.IgnoreCase);

            while (!done)
            {
                var line = reader.ReadLine();

                var m = regex.Match(line);
                if (m.Success)
                {
                    if (m.Groups[1].Value == "NAK")
                    {
                        // For a NAK the second field is the reason code, which is logged and makes
                        // the returned flag false, for example "GSN,NAK,3".
                        nak = int.Parse(m.Groups[2].Value);
                        Log.Error($"Nak for command: {cmd}, reason: {nak}");
                    }

                    done = true;
                }

                // The terminator line is never added, so callers take the last data line before it
                // as the answer.
                if (!done)
                {
                    lines.Add(line);
                }
            }

            return (nak == 0, lines);
        }
        #endregion
    }
}
