using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Localization;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Validation
{
    /// <summary>
    /// Range checks for the user ID and password policy, the DataGuard tab timeout and the number
    /// of sign-off signatures.
    /// </summary>
    public static class DataGuardConfigValidation
    {
        #region Range Properties

        /// <summary>
        /// The minimum user ID length, 2 to 19, stays one below the top of the maximum range, 4 to
        /// 20. The two values are not compared with each other here.
        /// </summary>
        public static readonly Range<int> UserIDMinLengthRange = new Range<int>(2, 19);
        public static readonly Range<int> UserIDMaxLengthRange = new Range<int>(4, 20);
        public static readonly Range<int> PasswordMinLengthRange = new Range<int>(4, 19);
        /// <summary>
        /// The same 0 to 10 range applies separately to each required upper-case, lower-case,
        /// numeric and special-character count.
        /// </summary>
        public static readonly Range<int> PasswordCharactersRange = new Range<int>(0, 10);
        public static readonly Range<int> PasswordExpirationDaysRange = new Range<int>(1, 365);
        public static readonly Range<int> PasswordFailedAttemptsRange = new Range<int>(2, 10);
        /// <summary>
        /// A value of 0 allows any password to be reused; up to 12 earlier passwords can be
        /// blocked.
        /// </summary>
        public static readonly Range<int> RequiredUniquePasswordsRange = new Range<int>(0, 12);
        /// <summary>
        /// The timeout is given in seconds, from 10 up to 300, which is five minutes.
        /// </summary>
        public static readonly Range<int> DataGuardTabTimeoutSecRange = new Range<int>(10, 300);
        public static readonly Range<int> RequiredApproversRange = new Range<int>(0, 15);
        public static readonly Range<int> RequiredReviewersRange = new Range<int>(0, 15);
        #endregion

        #region Validation Methods

        /// <summary>
        /// Performs the same range checks as GetErrors but builds no messages, and stops at the
        /// first failure.
        /// </summary>
        public static bool IsValid(DataGuardConfig config)
        {
            return
              UserIDMinLengthRange.IsInRange(config.UserNameMinLength) &&
              UserIDMaxLengthRange.IsInRange(config.UserNameMaxLength) &&
              PasswordMinLengthRange.IsInRange(config.PasswordMinLength) &&
              PasswordCharactersRange.IsInRange(config.PasswordMinUpperCase) &&
              PasswordCharactersRange.IsInRange(config.PasswordMinLowerCase) &&
              PasswordCharactersRange.IsInRange(config.PasswordMinNumeric) &&
              PasswordCharactersRange.IsInRange(config.PasswordMinSpecial) &&
              PasswordExpirationDaysRange.IsInRange(config.PasswordExpirationDays) &&
              PasswordFailedAttemptsRange.IsInRange(config.PasswordMaxFailures) &&
              RequiredUniquePasswordsRange.IsInRange(config.PasswordUniqueEntries) &&
              DataGuardTabTimeoutSecRange.IsInRange(config.DataGuardTabTimeout) &&
              RequiredApproversRange.IsInRange(config.RequiredApproveSignatures) &&
              RequiredReviewersRange.IsInRange(config.RequiredReviewSignatures);
        }

        /// <summary>
        /// Every check runs, so all failing fields are reported together, each labelled with its
        /// own localized field name.
        /// </summary>
        public static IEnumerable<string> GetErrors(DataGuardConfig config)
        {
            List<string> result = new List<string>();

            if (!ValidateUserIDMinLength(config.UserNameMinLength, out string error, DsResources.ValidationField_MinUserIDLength))
            {
                result.Add(error);
            }

            if (!ValidateUserIDMaxLength(config.UserNameMaxLength, out error, DsResources.ValidationField_MaxUserIDLength))
            {
                result.Add(error);
            }

            if (!ValidatePasswordMinLength(config.PasswordMinLength, out error, DsResources.ValidationField_MinPasswordLength))
            {
                result.Add(error);
            }

            if (!ValidateRequiredUpperCase(config.PasswordMinUpperCase, out error, DsResources.ValidationField_MinUpperCaseCharacters))
            {
                result.Add(error);
            }

            if (!ValidateRequiredLowerCase(config.PasswordMinLowerCase, out error, DsResources.ValidationField_MinLowerCaseCharacters))
            {
                result.Add(error);
            }

            if (!ValidateRequiredNumeric(config.PasswordMinNumeric, out error, DsResources.ValidationField_MinNumericCharacters))
            {
                result.Add(error);
            }

            if (!ValidateRequiredSpecial(config.PasswordMinSpecial, out error, DsResources.ValidationField_MinSpecialCharacters))
            {
                result.Add(error);
            }

            if (!ValidatePasswordExpirationDays(config.PasswordExpirationDays, out error, DsResources.ValidationField_ExpirationDays))
            {
                result.Add(error);
            }

            if (!ValidatePasswordFailedAttempts(config.PasswordMaxFailures, out error, DsResources.ValidationField_MaxPasswordFailures))
            {
                result.Add(error);
            }

            if (!ValidateRequiredUniquePasswords(config.PasswordUniqueEntries, out error, DsResources.ValidationField_PreventPasswordReuse))
            {
                result.Add(error);
            }

            if (!ValidateDataGuardTabTimeoutSec(config.DataGuardTabTimeout, out error, DsResources.ValidationField_DataGuardTimeout))
            {
                result.Add(error);
            }

            if (!ValidateRequiredApproveSignatures(config.RequiredApproveSignatures, out error, DsResources.ValidationField_RequiredApproveSignatures))
            {
                result.Add(error);
            }

            if (!ValidateRequiredReviewSignatures(config.RequiredReviewSignatures, out error, DsResources.ValidationField_RequiredReviewSignatures))
            {
                result.Add(error);
            }

            // Returns null, not an empty list, when there are no errors, so callers must check for
            // null.
            return result.Any() ? result : null;
        }

        /// <summary>
        /// Validates the value for User ID Minimum Length.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateUserIDMinLength(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                UserIDMinLengthRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for User ID Maximum Length.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateUserIDMaxLength(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                UserIDMaxLengthRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Password Minimum Length.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidatePasswordMinLength(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                PasswordMinLengthRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Required Upper Case characters.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateRequiredUpperCase(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                PasswordCharactersRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Required Lower Case.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateRequiredLowerCase(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                PasswordCharactersRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Required Numeric.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateRequiredNumeric(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                PasswordCharactersRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Required Special.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateRequiredSpecial(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                PasswordCharactersRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Password Expiration Days
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidatePasswordExpirationDays(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                PasswordExpirationDaysRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Password Failed Attempts.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidatePasswordFailedAttempts(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                PasswordFailedAttemptsRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Required Unique Passwords.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateRequiredUniquePasswords(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                RequiredUniquePasswordsRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for DataGuard Tab Timeout.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateDataGuardTabTimeoutSec(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                DataGuardTabTimeoutSecRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Required Control Approve Signatures
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateRequiredApproveSignatures(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                RequiredApproversRange,
                out error, fieldName, false);

        /// <summary>
        /// Validates the value for Required Control Review Signatures.
        /// </summary>
        /// <param name="value">The value being validated.</param>
        /// <param name="error">The validation error message.</param>
        /// <param name="fieldName">The name of the field in error message. This overrides the default.
        /// When not specified the field name in localization resource file is used.</param>
        /// <returns>True if the object is valid. False otherwise</returns>
        public static bool ValidateRequiredReviewSignatures(int value, out string error, string fieldName = null) =>
            RangeValidation.Validate(value,
                RequiredReviewersRange,
                out error, fieldName, false);

        #endregion
    }
}
