/*
 * Checks settings values (company name, header, operator name, export folder and prefix, password)
 * and reports failures through out parameters, returning true only when no error was produced.
 * Length checks delegate to StringValidation with the ranges held in the static fields, while the
 * export path and password checks are done inline.
 */
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Localization;
using SelvaRa.Library;
using SelvaRa.Localization;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace SelvaRa.Services.Validation
{
	public static class SettingsValidation
	{
		/// <summary>
		/// A minimum of 0 puts an empty value inside these three ranges, whereas an export prefix
		/// needs 1 to 30 characters.
		/// </summary>
		public static readonly Range<int> CompanyNameLengthRange = new Range<int>(min: 0, max: 40);
		public static readonly Range<int> HeaderLengthRange = new Range<int>(min: 0, max: 40);
		public static readonly Range<int> OperatorNameLengthRange = new Range<int>(min: 0, max: 40);
		public static readonly Range<int> PrefixLengthRange = new Range<int>(min: 1, max: 30);

		public static bool ValidateCompanyName(string value, out string error, string fieldName = null)
		{
			StringValidation.ValidateLength(value, CompanyNameLengthRange, out error, fieldName);
			// The result comes from whether ValidateLength set an error, not from its return
			// value.
			return error == null;
		}

		public static bool ValidateHeader(string value, out string error, string fieldName = null)
		{
			StringValidation.ValidateLength(value, HeaderLengthRange, out error, fieldName);
			return error == null;
		}

		public static bool ValidateOperatorName(string value, out string error, string fieldName = null)
		{
			StringValidation.ValidateLength(value, OperatorNameLengthRange, out error, fieldName);
			return error == null;
		}

		public static bool ValidateExportPath(string value, out string error, bool allowEmpty = true, bool allowExpanded = true, string fieldName = null)
		{
			error = null;

			// Expansion happens before the emptiness test, so a value that expands to blank counts
			// as empty.
			if (allowExpanded)
			{
				value = StringFormat.ExpandPath(value);
			}

			// Blank or whitespace-only input is an error only when allowEmpty is false; otherwise
			// it passes without the folder check.
			if (string.IsNullOrWhiteSpace(value))
			{
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);

				if (allowEmpty == false)
				{
					error = string.Format(LibraryResources.DataValidation_CannotBeEmpty, fieldName);
				}
			}
			else if (Directory.Exists(value) == false)
			{
				// Directory.Exists also returns false for inaccessible or malformed paths, so
				// these are reported as a missing folder too.
				error = DsResources.Validation_PathDoesNotExist;
			}

			return error == null;
		}

		public static bool ValidateExportPrefix(string value, out IEnumerable<string> errors, string fieldName = null)
		{
			var errorList = new List<string>();
			string error = null;

			// Both checks always run, so a prefix that is too long and also holds forbidden
			// file-name characters reports two errors.
			if(StringValidation.ValidateLength(value, PrefixLengthRange, out error, fieldName, false) == false)
			{
				errorList.Add(error);
			}

			if(StringValidation.ValidateInvalidCharacters(value, Path.GetInvalidFileNameChars(), out error, fieldName) == false)
			{
				errorList.Add(error);
			}

			errors = errorList;

			return errorList.Count == 0;
		}

		public static bool ValidatePassword(SecureString value, out string error, string fieldName = null)
		{
			error = null;

			// Only null or zero length is rejected; any non-empty password passes.
			if (value == null || value.Length == 0)
			{
				fieldName = ObjectValidation.FieldNameOrDefault(fieldName);

				error = string.Format(LibraryResources.DataValidation_CannotBeEmpty, fieldName);
			}

			return error == null;
		}
	}
}
