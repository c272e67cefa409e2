using System.Text.RegularExpressions;

using SelvaRa.Library.Localization;

namespace SelvaRa.Library.Data.Validation
{
	/// <summary>
	/// Checks the length and characters of text and builds a localized message naming the field.
	/// </summary>
	public static class StringValidation
	{
		public static bool ValidateLength(string value, Range<int> range, out string error, string fieldName = null,
			bool allowNull = false, bool fillerOnly = false, bool required = true)
		{
			return ValidateLength(value, range?.Min, range?.Max, out error, fieldName, allowNull, fillerOnly, required);
		}

		/// <summary>
		/// A null, empty or white-space value is empty: it passes when not required, when it is null
		/// and allowNull is set, or when the minimum is 0; otherwise the message says it cannot be
		/// empty. A null bound leaves that side open. With fillerOnly, white space around the text
		/// is filler and does not count towards its length.
		/// </summary>
		public static bool ValidateLength(string value, int? minLength, int? maxLength, out string error,
			string fieldName = null, bool allowNull = false, bool fillerOnly = false, bool required = true)
		{
			error = null;
			fieldName = ObjectValidation.FieldNameOrDefault(fieldName);

			if (string.IsNullOrWhiteSpace(value))
			{
				if (required && !(allowNull && value == null) && !(minLength <= 0))
				{
					error = string.Format(LibraryResources.DataValidation_CannotBeEmpty, fieldName);
				}
			}
			else
			{
				var length = fillerOnly ? value.Trim().Length : value.Length;

				if (!Range.IsInRange<int>(length, minLength, maxLength))
				{
					if (!maxLength.HasValue)
						error = string.Format(LibraryResources.DataValidation_LengthCannotBeLessThan, fieldName, minLength);
					else if (!minLength.HasValue)
						error = string.Format(LibraryResources.DataValidation_LengthCannotBeGreaterThan, fieldName, maxLength);
					else
						error = string.Format(LibraryResources.DataValidation_LengthMustBeBetween, fieldName, minLength, maxLength);
				}
			}

			return error == null;
		}

		/// <summary>
		/// Fails when the value holds any of the given characters; a null value holds none.
		/// </summary>
		public static bool ValidateInvalidCharacters(string value, string invalidCharacters, out string error,
			string fieldName = null)
		{
			return ValidateInvalidCharacters(value, invalidCharacters.ToCharArray(), out error, fieldName);
		}

		public static bool ValidateInvalidCharacters(string value, char[] invalidCharacters, out string error,
			string fieldName = null)
		{
			error = value != null && value.IndexOfAny(invalidCharacters) >= 0 ? GetInvalidCharactersError(fieldName) : null;
			return error == null;
		}

		/// <summary>
		/// Fails when the expression matches anywhere in the value; a null value never matches.
		/// </summary>
		public static bool ValidateInvalidCharacters(string value, Regex invalidMatch, out string error,
			string fieldName = null)
		{
			error = value != null && invalidMatch.IsMatch(value) ? GetInvalidCharactersError(fieldName) : null;
			return error == null;
		}

		private static string GetInvalidCharactersError(string fieldName)
		{
			return string.Format(LibraryResources.DataValidation_ContainsInvalidCharacters,
				ObjectValidation.FieldNameOrDefault(fieldName));
		}
	}
}
