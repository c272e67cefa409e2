using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Localization;
using System;
using System.IO;
using System.Security;

namespace SelvaRa.Services.Validation
{
    /// <summary>
    /// Range checks for database backup, archive and auto-import settings, plus a general path
    /// check.
    /// </summary>
    public static class DatabaseConfigValidation
    {
        #region Range Properties

        public static readonly Range<int> BackupFrequencyDaysRange = new Range<int>(1, 365);
        public static readonly Range<int> ArchiveFrequencyDaysRange = new Range<int>(1, 365);
        /// <summary>
        /// Archive age runs from 15 days up to 1825 days, which is five years of 365 days.
        /// </summary>
        public static readonly Range<int> ArchiveAgeDaysRange = new Range<int>(15, 1825);
        public static readonly Range<int> AutoImportFrequencyDaysRange = new Range<int>(1, 365);

        #endregion

        /// <summary>
        /// A null interval becomes -1, which is below every range, so a missing value fails.
        /// Archive age is always checked, while each interval is checked only when its feature is
        /// enabled.
        /// </summary>
        public static bool IsValid(DatabaseConfig config)
        {
            return
              ArchiveAgeDaysRange.IsInRange(config.ArchiveAfter ?? -1) &&
              (!config.AutoArchiveEnabled || ArchiveFrequencyDaysRange.IsInRange(config.ArchiveInterval ?? -1)) &&
              (!config.AutoBackupEnabled || BackupFrequencyDaysRange.IsInRange(config.BackupInterval ?? -1)) &&
              (!config.AutoImportEnabled || AutoImportFrequencyDaysRange.IsInRange(config.ImportInterval ?? -1));
        }

        #region Validation Methods

        /// <summary>
        /// Validates the value for Backup Frequency Days.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise.</returns>
        public static bool ValidateBackupFrequency(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                BackupFrequencyDaysRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Archive Frequency Days.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise.</returns>
        public static bool ValidateArchiveFrequency(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                ArchiveFrequencyDaysRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Archive Age.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise.</returns>
        public static bool ValidateArchiveAge(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                ArchiveAgeDaysRange,
                out error, fieldName, false);

        /// <summary>
        /// Validate the value for a file or folder path.
        /// </summary>
        /// <param name="path">File path to be validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="requireAbsolute">Indicates if this path must be an absolute a path.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.</param>
        /// <returns>True if the path is valid. False otherwise.</returns>
        public static bool ValidatePath(string path, out string error, bool requireAbsolute = false, string fieldName = null)
        {
            // Resolve the field name first so every error message below can use it.
            fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
            error = null;

            // Null, empty and whitespace-only paths are rejected before Path.GetFullPath is
            // called, so they report "cannot be empty" rather than an invalid-path error.
            if (string.IsNullOrWhiteSpace(path))
            {
                error = string.Format(LibraryResources.DataValidation_CannotBeEmpty, fieldName);
                return false;
            }

            try
            {
                // The result is discarded; the call is made only for the exceptions it throws on a
                // bad path.
                Path.GetFullPath(path); //This throws a variety of validation and permissions exceptions.

                bool isValid = true;
                if (requireAbsolute)
                {
                    // A rooted path is enough here, so "\folder" passes even though it has no
                    // drive.
                    isValid = Path.IsPathRooted(path);
                    if (!isValid)
                    {
                        error = string.Format(DsResources.Validation_CannotBeRelativePath, fieldName);
                    }
                }

                return isValid;
            }
            catch (ArgumentException)
            {
                error = string.Format(DsResources.Validation_InvalidPath, fieldName);
            }
            catch (SecurityException)
            {
                error = DsResources.Validation_PathAccessError;
            }
            catch (NotSupportedException)
            {
                error = string.Format(LibraryResources.DataValidation_ContainsInvalidCharacters, fieldName);
            }
            catch (PathTooLongException)
            {
                error = string.Format(DsResources.Validation_PathTooLong, fieldName);
            }
            catch
            {
                //Don't care
            }

            return false;
        }

        #endregion
    }
}
