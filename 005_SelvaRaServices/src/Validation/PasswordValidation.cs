/*
 * Checks a proposed password against the composition rules of one DataGuardConfig, and confirms
 * that a repeated entry matches. The constructor fixes the allowed length range from the config's
 * minimum up to 150, while the per-class minimums are read from the config on each call. Passwords
 * arrive as SecureString and are exposed as plain text only inside PinnedString using blocks.
 * Validation collects every failing rule instead of stopping at the first.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Data;
using SelvaRa.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace SelvaRa.Services.Validation
{
    public class PasswordValidation
    {
        #region Fields & Properties

        /// <summary>
        /// Only these characters count as special. Any other character that is not a letter or
        /// number, including a space, makes the password invalid.
        /// </summary>
        public const string AllowedSpecials = "~!@#$%^&*_+-.?";
        public const int PasswordLengthMax = 150;

        private DataGuardConfig _config;
        private Range<int> _passwordRange;

        #endregion

        #region Constructor

        public PasswordValidation(DataGuardConfig config)
        {
            // A null config throws immediately, so every later member can dereference _config
            // without checks.
            _config = config ?? throw new ArgumentNullException(nameof(config));
            // This range is taken once here. A later change to config.PasswordMinLength on the
            // same object does not move it, while the character minimums are read live.
            _passwordRange = new Range<int>(config.PasswordMinLength, PasswordLengthMax);
        }

        #endregion

        public int PasswordUniqueEntries => _config.PasswordUniqueEntries;

        public bool ValidateNewPassword(SecureString password, out IEnumerable<string> errors)
        {
            List<string> messages = new List<string>();

            using (PinnedString p = new PinnedString(password))
            {
                int upper = 0;
                int lower = 0;
                int numeric = 0;
                int specialCharacters = 0;
                int invalid = 0;

                // Each character lands in the first matching bucket, in this order. char.IsUpper
                // and char.IsLower accept any Unicode letter, so "É" counts as upper case.
                // Example: "Ab1!x" gives upper 1, lower 2, numeric 1, special 1, invalid 0.
                foreach (char c in p.Value)
                {
                    if (char.IsUpper(c))
                    {
                        upper++;
                    }
                    else if (char.IsLower(c))
                    {
                        lower++;
                    }
                    else if (char.IsNumber(c))
                    {
                        numeric++;
                    }
                    else if (AllowedSpecials.Contains(c))
                    {
                        specialCharacters++;
                    }
                    else
                    {
                        invalid++;
                    }
                }

                if (!StringValidation.ValidateLength(p.Value, _passwordRange, out string error,
                    DsResources.ValidationField_Password))
                {
                    messages.Add(error);
                }

                if (upper < _config.PasswordMinUpperCase)
                {
                    messages.Add(string.Format(DsResources.Validation_MustContainUpperCase,
                        _config.PasswordMinUpperCase));
                }

                if (lower < _config.PasswordMinLowerCase)
                {
                    messages.Add(
                        string.Format(DsResources.Validation_MustContainLowerCase, _config.PasswordMinLowerCase));
                }

                if (numeric < _config.PasswordMinNumeric)
                {
                    messages.Add(string.Format(DsResources.Validation_MustContainNumbers, _config.PasswordMinNumeric));
                }

                if (specialCharacters < _config.PasswordMinSpecial)
                {
                    messages.Add(string.Format(DsResources.Validation_MustContainSpecial, _config.PasswordMinSpecial));
                }

                // The invalid-character message is followed by the allowed special characters,
                // separated by spaces.
                if (invalid > 0)
                {
                    var m1 = string.Format(DsResources.Validation_ContainsInvalidCharacters,
                        DsResources.ValidationField_Password);

                    var supportedCharacters = string.Format(
                        DsResources.Validation_SupportedCharactersList,
                        string.Join(" ", AllowedSpecials.ToCharArray())
                    );

                    messages.Add(m1 + " " + supportedCharacters);
                }
            }
            
            errors = messages;
            return messages.Count == 0;
        }

        /// <summary>
        /// The mismatch test runs first, and the empty check runs only when both values are equal.
        /// So two empty entries report the empty-password message rather than passing.
        /// </summary>
        public bool ValidateConfirmPassword(SecureString newPassword, SecureString confirmPassword, out string error)
        {
            error = null;
            using (PinnedString pn = new PinnedString(newPassword))
            {
                using (PinnedString pc = new PinnedString(confirmPassword))
                {
                    if (!string.Equals(pn.Value, pc.Value))
                    {
                        error = DsResources.Validation_PasswordDoNotMatch;
                    }
                    else if (confirmPassword == null || confirmPassword.Length == 0)
                    {
                        error = DsResources.Validation_PasswordCannotBeEmpty;
                    }
                }
            }

            return string.IsNullOrEmpty(error);
        }
    }
}
