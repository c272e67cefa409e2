/*
 * Imports DataPro 900 and 5310C analyzer result files into the protocol database. Import rejects
 * the whole batch if any file has another analyzer type, then runs ImportResultFile on each file.
 * ImportResultFile first loads the file into a DP900ImportContainer (decrypting ".enc" files,
 * reading the header lines and parsing one protocol record), then saves it through
 * SaveProtocolResults. SaveProtocolResults uses CreateProtocolResults to build new ProtocolResult
 * rows, or to add missing signatures to protocols already stored. The time zone passed to Import
 * is kept in a field and used by the parser when it reads protocol timestamps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Text;
using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.DP900;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Services.Parsing;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Database;
using SelvaRa.Localization;

namespace SelvaRa.Services.Import
{
    public class DataPro900ImportService : ImportServiceBase
    {
        public DataPro900ImportService()
        {
        }

        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            _timeZone = timeZone;

            // Only files whose analyzer type is 900 or 5310C are accepted; a single file of any
            // other type makes the method log and return false before any file is imported.
            var dpImportFiles = importFiles.Where(x => x.AnalyzerType == AnalyzerType._900 || x.AnalyzerType == AnalyzerType._5310C).ToList();
            var otherImportFiles = importFiles.Except(dpImportFiles);
            if (otherImportFiles.Any())
            {
                Log.Error("Invalid Analyzer Types found: " + string.Join(",", otherImportFiles) + " | Valid types are 900 or 5310c");
                return false;
            }

            // The files are iterated over a separate list, and success is read back from that list
            // after each file's ImportResult has been set. An empty input list passes the type
            // check and returns true, because All is true on no elements.
            var importFileCopy = new List<ImportFile>();
            importFileCopy.AddRange(importFiles);

            this.ForEachImportFile(importFileCopy, _token, (ImportFile importFile) =>
            {
                ImportResultFile(importFile, selectedDataTypes);
            });

            return importFileCopy.All(p => p.ImportResult.Success);
        }

        /// <summary>
        /// Runs one file through two progress steps, load and save, and always records an outcome
        /// with SetResult, even when a step throws. On failure success stays false and action stays
        /// NotExecuted unless the save already returned a value.
        /// </summary>
        private void ImportResultFile(ImportFile importFile, ImportDataType selectedDataTypes)
        {
            var success = false;
            var action = ImportAction.NotExecuted;
            string importError = null;

            // Set only after the container is built, so the general catch can tell a loading
            // failure from a saving failure when it picks the error text.
            var fileLoaded = false;

            try
            {
                _progress?.StartFileImport(importFile, 2, null);

                Log.Info(string.Format("Importing {0} results file from: {1}", importFile.AnalyzerType, importFile.FilePath));

                _progress?.StartStep(string.Format(DsResources.Progress_LoadingDeviceData, "DataPro 900"));
                var importContainer = CreateImportContainer(importFile, selectedDataTypes);
                _progress?.StepComplete();

                fileLoaded = true;

                if (CheckCanContinue(ref action, ref success)) // Verify that at least 1 order is selected to import
                {
                    _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, "DataPro 900"));
                    action = SaveProtocolResults(importContainer, importFile.AnalyzerType);
                    _progress?.StepComplete();
                    success = true;
                }
            }
            catch (AnalyzerLicenseException ex)
            {
                Log.Error(this, $"Not enough analyzer licenses. ({ex.AdditionalLicensesRequired})", ex);
                importError = string.Format(DsResources.Import_ErrorAnalyzerLicenses, ex.AdditionalLicensesRequired);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in ImportResultFile()", ex);
                importError = fileLoaded ? DsResources.Import_ErrorSaving : DsResources.Import_ErrorLoading;
            }

            SetResult(importFile, success, action, importError);

            _progress?.FileImportComplete();
        }

        private enum DP900FileType
        {
            Single_Point_Cal,
            Multi_Point_Cal,
            Verification,
            System_Suitability,
            Robustness,
            Linearity,
            Acc_Prec,
            Specificity,
            Validation,
            Auto_Reagent
        }

        /// <summary>
        /// Create DP900 Import Container, storing each DP900 Protocol record and the system info from the file.
        /// </summary>
        /// <param name="importFile"></param>
        /// <param name="selectedDataTypes"></param>
        /// <returns></returns>
        internal DP900ImportContainer CreateImportContainer(ImportFile importFile, ImportDataType selectedDataTypes)
        {
            // Holds at most one protocol record, since each file yields a single record. It is
            // returned empty when that record's protocol type is not among the selected data
            // types.
            var importContainer = new DP900ImportContainer();
            try
            {
                List<string> fileLines = null;
                // decrypt the file
                if (importFile.FilePath.EndsWith("enc"))
                {
                    var blowFish = new BlowFish2();
                    var cipherData = File.ReadAllBytes(importFile.FilePath);
                    // Int32.MaxValue removes the line limit, so every line in the encrypted file
                    // is decrypted.
                    fileLines = DecryptLines(blowFish, cipherData, Int32.MaxValue);
                }
                else
                {
                    fileLines = File.ReadAllLines(importFile.FilePath).ToList();
                }

                // The header is read from the first four lines before the protocol is parsed. A
                // file with fewer lines, or a header line without a colon, throws here, and
                // ImportResultFile reports that as a loading error.
                FillHeader(importContainer, fileLines);

                // Create a protocol record
                var protocolRecord = DP900Parser.CreateProtocolRecord(fileLines, _timeZone);

                // A null record from the parser is mapped to ProtocolType.None, which
                // IsSelectedType never accepts, so nothing is added.
                var protocolType = protocolRecord?.ProtocolTypeId ?? ProtocolType.None;

                if (IsSelectedType(protocolType, selectedDataTypes))
                {
                    importContainer.ProtocolRecords.Add(protocolRecord);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in CreateImportContainer", ex);
                throw;
            }

            return importContainer;
        }

        /// <summary>
        /// Each header line is split on ':' and only the text between the first and second colon is
        /// kept. For example "Serial Number: 12345," becomes "12345". Commas are removed from the
        /// first three values but left in the firmware version.
        /// </summary>
        private void FillHeader(DP900ImportContainer data, List<string> rows)
        {
            data.AnalystName = rows[0].Split(':')[1].Replace(",", "").Trim();
            data.SoftwareOrigin = rows[1].Split(':')[1].Replace(",", "").Trim();
            data.SerialNumber = rows[2].Split(':')[1].Replace(",", "").Trim();
            data.FirmwareVersion = rows[3].Split(':')[1].Trim();
        }

        /// <summary>
        /// Builds ProtocolResult objects for records not yet in the database and, for records
        /// already stored, reloads the stored result and appends any new valid signatures. The
        /// combined list goes back to the caller to be saved, and action reports whether signatures
        /// were added. On any exception the list is cleared and a wrapped exception is thrown.
        /// </summary>
        private List<ProtocolResult> CreateProtocolResults(string analyzerSerialNumber, string softwareVersion, string firmwareVersion, AnalyzerType analyzerTypeId, List<DP900ProtocolRecord> protocolRecords, out ImportAction action)
        {
            // Null or empty Reason and Comment become empty strings. TimeStamp.Value requires a
            // timestamp, and callers only pass signatures whose IsValid is true.
            Signature CreateSignature(DP900SignatureRecord sig)
            {
                return new Signature
                {
                    FullName = sig.Signature,
                    Reason = !string.IsNullOrEmpty(sig.Reason) ? sig.Reason : "",
                    Comment = !string.IsNullOrEmpty(sig.Comment) ? sig.Comment : "",
                    Timestamp = sig.TimeStamp.Value,
                    SourceType = (int)SignatureSource.DataPro900,
                    Action = (int)SignatureActionType.ReviewProtocol
                };
            }

            var results = new List<ProtocolResult>();
            action = ImportAction.NotExecuted;

            try
            {
                // get or create analyzer header for follow-up operations
                var dbAnalyzer = CreateOrFetchAnalyzer(analyzerSerialNumber, analyzerTypeId, false);

                // new protocols
                List<DP900ProtocolRecord> newProtocolRecords = new List<DP900ProtocolRecord>();
                // FindNewProtocolRecords decides which records are not yet stored for this
                // analyzer. Every other record is treated as already imported and is considered
                // only if it carries signatures.
                newProtocolRecords.AddRange(ProtocolDataService.FindNewProtocolRecords(protocolRecords, dbAnalyzer?.AnalyzerId));

                // only protocols that need signatures added
                IEnumerable<DP900ProtocolRecord> runProtocolRecords = protocolRecords.Except(newProtocolRecords)
                    .Where(p => p.Signatures.Count > 0);

                foreach (var pro in newProtocolRecords)
                {
                    // The Analyzer navigation object is attached only when its id is 0, meaning it
                    // has not been saved yet, so that saving the protocol can also create the
                    // analyzer. A stored analyzer is linked by id alone.
                    var rp = new ProtocolResult
                    {
                        ProtocolTypeId = (int)pro.ProtocolTypeId,
                        Name = pro.Name,
                        AnalyzerId = dbAnalyzer.AnalyzerId,
                        Analyzer = dbAnalyzer.AnalyzerId == 0 ? dbAnalyzer : null,
                        StartedDate = pro.StartedDate.Value,
                        CompletedDate = pro.CompletedDate,
                        ImportKey = pro.ImportKey,
                        ProtocolResultExt = new ProtocolResultExt
                        {
                            SoftwareVersion = softwareVersion,
                            FirmwareVersion = firmwareVersion,
                            Passed = pro.Passed ?? null
                        }
                    };

                    // timeStamp follows the last known vial time and starts at the protocol start
                    // date, so missing vial timestamps can be filled in order.
                    DateTimeOffset timeStamp = pro.StartedDate.Value;

                    var stepNo = (short)1;

                    foreach (var vg in pro.VialGroups)
                    {
                        // in some cases the step ballon is first, no timestamp (DP900-17-035 - Linearity High Conc Data.cvs)
                        var first = vg.FirstOrDefault();
                        // A group whose first vial has no timestamp gets the previous known time
                        // plus 4 seconds. For example, with a start of 10:00:00 and a first group
                        // with no stamp, that vial gets 10:00:04; if the previous group's last
                        // sample was 10:05:30, the next missing stamp becomes 10:05:34.
                        if (first.TimeStamp == null)
                        {
                            timeStamp = timeStamp.AddSeconds(4);
                            first.TimeStamp = timeStamp;
                        }

                        // Step numbers start at 1 and increase by one per vial group. Rejection
                        // and repetition counts include every vial in the group, even those later
                        // skipped as sample results because they have no timestamp.
                        var vialResult = new VialResult
                        {
                            AnalyzerId = dbAnalyzer.AnalyzerId,
                            Analyzer = dbAnalyzer.AnalyzerId == 0 ? dbAnalyzer : null,
                            StepNumber = stepNo++,
                            RejectionCount = (short)vg.Count(x => x.IsReject),
                            RepetitionCount = (short)vg.Count()
                        };
                        vialResult.Fill(first);

                        // add sample results from valid vial records
                        foreach (var v in vg)
                        {
                            // Only vials with a timestamp become sample results. The first vial
                            // always qualifies, because it was given a timestamp above, and each
                            // one advances the running timestamp.
                            if (v.TimeStamp != null)
                            {
                                vialResult.SampleResults.Add(new SampleResult
                                {
                                    IsReject = v.IsReject,
                                    RepeatNum = v.RepNum,
                                    TOC = v.TOC,
                                    IC = v.IC,
                                    TC = v.TC,
                                    Temp = null,
                                    Timestamp = v.TimeStamp.Value
                                });

                                timeStamp = v.TimeStamp.Value;
                            }
                        }

                        rp.VialResults.Add(vialResult);
                    }

                    // create report summary rows from the protocol data and add to protocol summaries.
                    foreach (var summary in NHImportUtilities.CreateResultSummary(pro.SummaryData))
                    {
                        rp.ProtocolResultSummaries.Add(summary);
                    }

                    // add signatures
                    foreach (var sig in pro.Signatures)
                    {
                        // Signatures whose IsValid is false are dropped, so CreateSignature never
                        // receives one without a usable timestamp.
                        if (sig.IsValid)
                        {
                            rp.Signatures.Add(CreateSignature(sig));
                        }
                    }

                    results.Add(rp);
                }

                // find matches to update with new signatures
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, false, true))
                {
                    foreach (var runProtocol in runProtocolRecords)
                    {
                        // Finds the stored protocol for this analyzer and import key, but only if
                        // it has fewer DataPro 900 signatures than the file record. A protocol
                        // that already has as many or more is skipped.
                        var rp = context.ProtocolResults.Include("Signatures").Where(p => p.AnalyzerId == dbAnalyzer.AnalyzerId && p.ImportKey == runProtocol.ImportKey &&
                            p.Signatures.Where(s => s.SourceType == (int)SignatureSource.DataPro900).Count() < runProtocol.Signatures.Count)
                            .FirstOrDefault();

                        if (rp != null)
                        {
                            bool addedSignature = false;
                            int num = 0;
                            foreach (var rpSignature in runProtocol.Signatures)
                            {
                                var existingSignatures = rp.Signatures.ToList();
                                // A file signature is added only when no stored signature has the
                                // same clock time to the second, the ReviewProtocol action and the
                                // same reason (a null reason compared as empty). Because newly
                                // added signatures join rp.Signatures at once, a repeated
                                // signature within the same file is added only once.
                                if (rpSignature.IsValid && rp.Signatures.Any(p => RemoveTimeOffset(p.Timestamp) == RemoveTimeOffset(rpSignature.TimeStamp.Value)
                                    && p.Action == (int)SignatureActionType.ReviewProtocol
                                    && p.Reason == (rpSignature.Reason ?? string.Empty)) == false)
                                {
                                    rp.Signatures.Add(CreateSignature(rpSignature));
                                    addedSignature = true;
                                    num++;
                                }
                            }

                            // Only protocols that actually gained signatures are returned for
                            // saving. Each one sets the Added flag and writes an audit entry with
                            // the number of signatures added.
                            if (addedSignature)
                            {
                                results.Add(rp);

                                action |= ImportAction.Added;

                                DsAuditTrail.Add(DsAuditEvent.SignProtocol, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_SignaturesAdded, num, "DataPro900"));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in CreateProtocolResults()", ex);

                results.Clear();
                throw new Exception("Error creating protocol result.", ex);
            }

            return results;
        }

        /// <summary>
        /// Uses the DateTime part, which is the clock reading with the offset dropped, so two
        /// stamps showing the same clock time under different offsets compare equal, to the whole
        /// second.
        /// </summary>
        private long RemoveTimeOffset(DateTimeOffset dto)
        {
            return dto.DateTime.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Builds the results first and then saves them. The returned action merges the flags from
        /// signature updates with those from GetImportAction, which looks at the results and the
        /// source records.
        /// </summary>
        private ImportAction SaveProtocolResults(DP900ImportContainer container, AnalyzerType analyzerType)
        {
            List<DP900ProtocolRecord> protocolRecords = container.ProtocolRecords;

            // parse the protocol data - create protocol result objects
            List<ProtocolResult> protocolResults = CreateProtocolResults(container.SerialNumber, container.SoftwareOrigin, container.FirmwareVersion, analyzerType, protocolRecords, out ImportAction importAction);
            importAction |= GetImportAction(protocolResults, protocolRecords);

            ProtocolDataService.SaveProtocolResults(protocolResults, _progress?.StartAggregateSubProgress());

            return importAction;
        }

        /// <summary>
        /// Read encrypted file into Container using BlowFish2
        /// </summary>
        /// <param name="blowFish"></param>
        /// <param name="cipherData"></param>
        /// <param name="maxLines"></param>
        /// <returns></returns>
        public static List<string> DecryptLines(BlowFish2 blowFish, byte[] cipherData, int maxLines)
        {
            // Each encrypted record is two header bytes that give the data length, then the data,
            // then two more bytes, then an eight-byte trailer. The trailer must start with two
            // bytes of 255 and end with 13 and 10, and its middle four bytes hold the CRC as hex
            // text.
            List<string> lines = new List<string>();

            try
            {
                int badRecordCount = 0;
                ushort crc = 0;
                int dataLength;

                for (var i = 0; i < cipherData.Length && lines.Count < maxLines;)
                {
                    // get length byte
                    dataLength = cipherData[i];

                    if (dataLength < 0)
                    {
                        dataLength += 256;
                    }
                    else
                    {
                        // When the second byte is 33, the length is the first byte minus 32 plus
                        // 255, so a first byte of 40 gives 263. Otherwise the length is the first
                        // byte minus the second, so 50 and 10 give 40.
                        if (cipherData[i + 1] == 33)
                        {
                            dataLength = dataLength - (byte)'\x20' + 255;
                        }
                        else
                        {
                            dataLength = dataLength - cipherData[i + 1];
                        }
                    }

                    // calc CRC for line
                    crc = Crc16.Calculate(cipherData, i, 2 + dataLength, 0);

                    i = i + 2;

                    // decrypt line
                    byte[] line = new ArraySegment<byte>(cipherData, i, dataLength).ToArray();
                    string decryptedLine = blowFish.DecryptLine(line, line.Length);

                    // add to list of lines
                    lines.Add(decryptedLine);

                    // increment pointer to line + continuation bytes
                    i = i + dataLength + 2;

                    // get next crc
                    if (cipherData[i] == 255 && cipherData[i + 1] == 255 && cipherData[i + 6] == 13 && cipherData[i + 7] == 10)
                    {
                        // get crc from file
                        UInt16 fileCrc = 0;
                        if (UInt16.TryParse(UTF8Encoding.UTF8.GetString(cipherData, i + 2, 4),
                            NumberStyles.HexNumber, CultureInfo.InvariantCulture, out fileCrc))
                        {
                            // compare file crc to calculated crc
                            if (fileCrc != crc)
                            {
                                badRecordCount++;
                            }
                        }

                        // increment pointer to next line
                        i = i + 8;
                    }
                    else
                    {
                        throw new FormatException("Missing line's CRC in DP900 file.");
                    }
                }

                // CRC mismatches are counted across the whole file, and any nonzero count rejects
                // the entire file rather than dropping only those lines.
                if (badRecordCount > 0)
                {
                    Log.Warn(string.Format("Import File: DP900 file has {0} bad records and will be skipped.", badRecordCount));
                    throw new FormatException(string.Format("DP900 file contains {0} bad lines and cannot be imported.", badRecordCount));
                }

                return lines;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Accepts only four protocol types, each when its matching data-type flag is set:
        /// Calibration, Validation, User (matched by Data_History) and Verification. Any other
        /// type, including None, is rejected.
        /// </summary>
        private bool IsSelectedType(Objects.Data.Constants.ProtocolType protocolType, ImportDataType selectedDataTypes)
        {
            if ((protocolType == ProtocolType.Calibration && selectedDataTypes.HasFlag(ImportDataType.Calibration_History)) ||
                (protocolType == ProtocolType.Validation && selectedDataTypes.HasFlag(ImportDataType.Validation_History)) ||
                (protocolType == ProtocolType.User && selectedDataTypes.HasFlag(ImportDataType.Data_History)) ||
                (protocolType == ProtocolType.Verification && selectedDataTypes.HasFlag(ImportDataType.Verification_History)))
            {
                return true;
            }

            return false;
        }
    }
}
