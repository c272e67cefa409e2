/*
 * Validates user fields against configured username limits and a set of existing users supplied at
 * construction. Username rules depend on the active authentication mode: the local mode checks
 * length, allowed characters and case-insensitive uniqueness, while the directory mode looks the
 * account up in Active Directory and compares security identifiers with users of the same name.
 * Name fields have fixed length ranges, and the full name must be unique among other users.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelvaRa.Services.Validation
{
	public class UserValidation
	{
		/// <summary>
		/// Matches any character other than ASCII letters, digits, underscore, dot and hyphen, so a
		/// match marks the username invalid; for example 'j.doe' passes and 'j doe' fails on the
		/// space.
		/// </summary>
		public static readonly Regex InvalidUserNameCharacterMatch = new Regex(@"[^a-zA-Z0-9_.-]");

		public static readonly Range<int> FirstNameRange = new Range<int>(1, 30);
		public static readonly Range<int> MiddleInitialRange = new Range<int>(0, 1);
		public static readonly Range<int> LastNameRange = new Range<int>(1, 30);
		public static readonly Range<int> DomainUsernameRange = new Range<int>(1, 256);
		public static readonly Range<int> DomainNameRange = new Range<int>(1, 256);

		private DataGuardConfig _config;
		private Range<int> _usernameRange;
		private IEnumerable<ValidationUser> _existingUsers;

		public UserValidation(DataGuardConfig config, IEnumerable<ValidationUser> existingUsers)
		{
			// Both arguments are required, and the username range is built from the config once
			// here, so later changes to the config's length values are not seen by this instance.
			_existingUsers = existingUsers ?? throw new ArgumentNullException(nameof(existingUsers));
			_config = config ?? throw new ArgumentNullException(nameof(config));
			_usernameRange = new Range<int>(config.UserNameMinLength, config.UserNameMaxLength);
		}

		public bool IsValid(User user)
		{
			// The mode is read from the global settings on each call; the && chain stops at the
			// first failing check, so later validators, including the full-name lookup, are
			// skipped.
			bool usernameMatch = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AuthenticationMode == AuthenticationMode.SelvaRa ?
				ValidateDSUserName(user.UserName, user.UserId, out _) :
				ValidateADUserName(user.Domain, user.UserName, user.UserId, out _);

			return usernameMatch &&
				ValidateFirstName(user.FirstName, out _) &&
				ValidateMiddleName(user.MiddleInitial, out _) &&
				ValidateLastName(user.LastName, out _) &&
				ValidateFullName(user.FirstName, user.MiddleInitial, user.LastName, user.UserId, out _);
		}

		public bool ValidateDSUserName(string value, int? userId, out IEnumerable<string> errors, string fieldName = null)
		{
			var errorList = new List<string>();
			string error = null;
			
			// Length and character errors are both collected, but uniqueness is checked only when
			// both pass, so at most two errors are returned.
			if (!StringValidation.ValidateLength(value, _usernameRange, out error, fieldName))
			{
				errorList.Add(error);
			}
			
			if (!StringValidation.ValidateInvalidCharacters(value, InvalidUserNameCharacterMatch, out error, fieldName: fieldName))
			{
				errorList.Add(error);
			}

			if (errorList.Count == 0)
			{
				// A null userId matches no stored id, so every existing user is compared;
				// otherwise the user's own record is skipped.
				bool usernameExists = _existingUsers.Any(p => p.UserId != userId && string.Equals(p.UserName, value, StringComparison.InvariantCultureIgnoreCase));

				if (usernameExists)
				{
					fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
					errorList.Add(string.Format(DsResources.Validation_ValueAlreadyExists, fieldName));
				}
			}

			errors = errorList;

			return errorList.Count == 0;
		}

		public bool ValidateADUserName(string domain, string username, int? userId, out string error, string fieldName = null)
		{
			error = null;

			// length
			if (!StringValidation.ValidateLength(username, DomainUsernameRange, out error, fieldName))
			{
				return false;
			}

			// Exists on server
			if (!SelvaRa.Library.Windows.ActiveDirectory.DirectoryUtility.DomainExists(domain))
			{
				// A missing domain reports the same user-not-found message as a missing account.
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
				error = string.Format(DsResources.Validation_UserNotFound, fieldName);
				return false;
			}

			var activeDirectoryUser = SelvaRa.Library.Windows.ActiveDirectory.DirectoryUtility.GetUser(domain, username);
			
			if (activeDirectoryUser == null)
			{
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
				error = string.Format(DsResources.Validation_UserNotFound, fieldName);
				return false;
			}

			// Exists in SelvaRa
			var matchingUsers = _existingUsers
				.Where(p => p.UserId != userId && string.Equals(p.UserName, username, StringComparison.InvariantCultureIgnoreCase));

			// Users sharing the name case-insensitively clash only if their directory account has
			// the same SID as the one being validated, so 'jsmith' may exist in two domains as
			// separate users; each match costs one directory lookup.
			foreach (var user in matchingUsers)
			{
				var userDomainMatch = SelvaRa.Library.Windows.ActiveDirectory.DirectoryUtility.GetUser(user.Domain, user.UserName);
				
				if(userDomainMatch?.Sid == activeDirectoryUser.Sid)
				{
					error = DsResources.Validation_UserExists;
					break;
				}
			}

			return error == null;
		}

		public static bool ValidateDomainName(string value, out string error, string fieldName = null)
		{
			error = null;

			// length
			if (!StringValidation.ValidateLength(value, UserValidation.DomainNameRange, out error, fieldName) ||
				!StringValidation.ValidateInvalidCharacters(value, new Regex(@"\s"), out error, fieldName))
			{
				// Because || short-circuits, the whitespace check runs only after the length check
				// passes, and error holds the message of whichever check failed.
				return false;
			}

			if(!SelvaRa.Library.Windows.ActiveDirectory.DirectoryUtility.DomainExists(value))
			{
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
				error = string.Format(DsResources.Validation_UserNotFound, fieldName);
			}

			return error == null;
		}

		public bool ValidateFirstName(string value, out string error, string fieldName = null)
		{
			var rangeMatch = StringValidation.ValidateLength(value, FirstNameRange, out error, fieldName);

			return rangeMatch;
		}

		public bool ValidateMiddleName(string value, out string error, string fieldName = null)
		{
			// The 0 to 1 range allows an empty middle initial or a single character.
			var rangeMatch = StringValidation.ValidateLength(value, MiddleInitialRange, out error, fieldName);

			return rangeMatch;
		}

		public bool ValidateLastName(string value, out string error, string fieldName = null)
		{
			var rangeMatch = StringValidation.ValidateLength(value, LastNameRange, out error, fieldName);

			return rangeMatch;
		}

		public bool ValidateFullName(string first, string middle, string last, int? userId, out string error, string fieldName = null)
		{
			error = null;

			// range doesn't apply since fullname isn't a field the user sees, not user configurable, and is a concatenation of other valid fields. 
			// so validate the fullname is unique instead.
			var fullName = User.GetFullName(first, middle, last);

			// Comparison is case-insensitive and skips the record with the same userId, so saving
			// an unchanged user does not clash with itself.
			bool fullNameExists = _existingUsers.Any(p => p.UserId != userId && string.Equals(p.FullName, fullName, StringComparison.InvariantCultureIgnoreCase));

			if(fullNameExists)
			{
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
				error = string.Format(DsResources.Validation_ValueAlreadyExists, fieldName);
				return false;
			}
			
			return true;
		}
	}
}
