/*
 * Checks files chosen for import. Each file's path must exist, its source type must be importable
 * under the current settings, and an analyzer type and serial number must be given unless the
 * file's format carries them itself. The list overload runs the single-file overload for each file
 * and keeps only files with problems. The single-file overload runs every check and gathers all
 * messages instead of stopping at the first. Serial number rules come from GeographicValidation,
 * and the DP2_DB check reads the ActiveSettings singleton at call time.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Localization;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Validation;

namespace SelvaRa.Services.Validation
{
    public static class ImportFileValidation
    {
        #region Range Properties

        private static readonly Regex FilePathExtensionRegex = new Regex(@"(?:.enc|.bak|.csv|.tar.gz|.arc)$");
        #endregion

        /// <summary>
        /// Validates the a list of selected import files.
        /// </summary>
        /// <param name="importFiles">ImportFile objects selected by user to validate.</param>
        /// <returns>List of validation errors.</returns>
        public static List<ImportValidationResult> Validate(
            List<ImportFile> importFiles)
        {
            // An empty result means every file passed; an empty input list also yields an empty
            // result.
            var allIssues = new List<ImportValidationResult>();

            foreach (var file in importFiles)
            {
                // Only the file name, not the full path, identifies the file in the result.
                var validation = new ImportValidationResult
                {
                    FileName = Path.GetFileName(file.FilePath)
                };

                ((ValidationResult)validation).Errors.AddRange(Validate(file));

                if (((ValidationResult)validation).Errors.Count > 0)
                {
                    allIssues.Add(validation);
                }
            }

            return allIssues;
        }

        /// <summary>
        /// Validates the a single import file.
        /// </summary>
        /// <param name="importFile">ImportFile object to validate.</param>
        /// <returns>List of validation strings (if any).</returns>
        public static IEnumerable<string> Validate(ImportFile importFile)
        {
            // Each check runs even if an earlier one failed, so all problems are reported
            // together.
            List<string> results = new List<string>();

            if (!ValidateFilePath(importFile.FilePath, out string error))
                results.Add(error);

            if (!ValidateSourceType(importFile.SourceType, out error))
                results.Add(error);

            if (!ValidateAnalyzerType(importFile.AnalyzerType, importFile.SourceType, out error))
                results.Add(error);

            // Errors are added only when validation fails, so the null it holds after an
            // embedded-serial success is never passed to AddRange.
            if (!ValidateSerialNumber(importFile.AnalyzerSerialNumber,
                importFile.SourceType, out IEnumerable<string> errors))
                results.AddRange(errors);

            return results;
        }

        /// <summary>
        /// When the source type embeds a serial number, this returns true and leaves errors null
        /// without looking at value. Otherwise the length rule from GeographicValidation applies.
        /// </summary>
        public static bool ValidateSerialNumber(string value, ImportSourceType sourceType,
            out IEnumerable<string> errors, string fieldName = null)
        {
            errors = null;

            //Serial number validation is skipped when the file carries its own serial number.
            return ImportFile.SourceHasEmbeddedSerialNumber(sourceType) ||
                   GeographicValidation.ValidateSerialNumber(value, out errors, fieldName);
        }
        
        public static bool ValidateAnalyzerType(AnalyzerType analyzerType, ImportSourceType sourceType,
            out string error, string fieldName = null)
        {
            fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
            error = null;

            // Formats that carry their own analyzer type skip both checks below.
            if (!ImportFile.SourceHasEmbeddedAnalyzerType(sourceType))
            {
                if (analyzerType == AnalyzerType.None)
                {
                    error = string.Format(DsResources.Validation_ValueMustBeSelected, fieldName);
                }
                else if (!sourceType.AnalyzerTypes().Contains(analyzerType))
                {
                    // The chosen type must appear in the list of types this source type reports as
                    // compatible.
                    error = string.Format(DsResources.Validation_ValueIsNotValidForFile, fieldName);
                }
            }

            return error == null;
        }

        public static bool ValidateSourceType(ImportSourceType sourceType, out string error, string fieldName = null)
        {
            fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
            error = null;

            // Source types not named below pass. The first four cases are always rejected. DP2_DB
            // fails only when ActiveSettings reports neither HasLocalDb nor IsServerInstall.
            switch (sourceType)
            {
                case ImportSourceType.Unknown:
                case ImportSourceType.None:
                case ImportSourceType.SelvaRa_DB:
                case ImportSourceType.SelvaRa_Archive:
                    error = DsResources.Validation_InvalidImportFileType;
                    break;
                
                case ImportSourceType.DP2_DB when !ActiveSettings.Instance.HasLocalDb
                                                  && !ActiveSettings.Instance.IsServerInstall:
                    error = DsResources.Validation_LocalDbRequiredForImport;
                    break;
            }

            return error == null;
        }

        public static bool ValidateFilePath(string value, out string error, string fieldName = null)
        {
            fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
            error = null;

            // Empty or whitespace input takes its message from StringValidation.ValidateLength
            // called with no bounds. Other input must name an existing file. File.Exists also
            // returns false for invalid paths and for paths the process cannot access.
            if (string.IsNullOrWhiteSpace(value))
            {
                StringValidation.ValidateLength(value, null, null, out error, fieldName);
            }
            else if (!File.Exists(value))
            {
                error = DsResources.Validation_FileDoesNotExist;
            }

            return error == null;
        }
    }
}
