/*
 * Checks a value against a minimum and maximum and builds a localized error message when it falls
 * outside them. The Range-based overloads forward to the min/max overloads, which test for null
 * first and then call Range.IsInRange; the private helpers choose and format the message. Each
 * Validate returns true exactly when no error message was set.
 */
using System;

using SelvaRa.Library.Data.Format;

using SelvaRa.Library.Localization;

namespace SelvaRa.Library.Data.Validation
{
	public static class RangeValidation
	{
		public static bool Validate<T>(T value, Range<T> range, out string error, string fieldName = null,
			bool allowNull = false, IFormatter formatter = null)
			where T : IComparable
		{
			return Validate(value, range.Min, range.Max, out error, fieldName, allowNull, formatter);
		}

		public static bool Validate<T>(T? value, Range<T> range, out string error, string fieldName = null,
			bool allowNull = false, IFormatter formatter = null)
			where T : struct, IComparable
		{
			// Wrapping both bounds in T? sends this call to the nullable overload; both bounds
			// then have values, so the message choice depends only on whether they equal the
			// type's limits.
			return Validate(value, new T?(range.Min), new T?(range.Max), out error, fieldName, allowNull, formatter);
		}

		public static bool Validate<T>(T value, T min, T max, out string error, string fieldName = null, bool allowNull = false,
			IFormatter formatter = null)
			where T : IComparable
		{
			error = null;

			// Validate null
			if (value == null)
			{
				if (!allowNull)
				{
					// A missing value reports the full between message even though no comparison
					// was made; with allowNull set, error stays null and the result is true.
					error = GetBetweenError(fieldName, min, max, formatter);
				}
			}

			// Validate range.
			else if (!Range.IsInRange(value, min, max))
			{
				// An upper bound that is absent or equal to the type's maximum means only the
				// lower bound matters, and the reverse for the lower bound. Example: int value -5,
				// min 0, max int.MaxValue gives the less-than message; value 12, min int.MinValue,
				// max 10 gives the greater-than message.
				bool knownRange = GetKnownTypeRange(out T defaultMin, out T defaultMax);

				if (knownRange && (max == null || max.Equals(defaultMax)))
					error = GetMinError(fieldName, min, formatter);
				else if (knownRange && (min == null || min.Equals(defaultMin)))
					error = GetMaxError(fieldName, max, formatter);
				else 
					error = GetBetweenError(fieldName, min, max, formatter);
			}

			return error == null;
		}

		public static bool Validate<T>(T? value, T? min, T? max, out string error, string fieldName = null,
			bool allowNull = false, IFormatter formatter = null) where T : struct, IComparable
		{
			error = null;

			// Validate null
			if (!value.HasValue)
			{
				if (!allowNull)
				{
					error = GetBetweenError(fieldName, min, max, formatter);
				}
			}

			// Validate range.
			else if (!Range.IsInRange(value, min, max))
			{
				bool knownRange = GetKnownTypeRange(out T defaultMin, out T defaultMax);

				// Same choice as the non-nullable overload; comparing a T? with a boxed T matches
				// when the nullable holds an equal value.
				if (knownRange && (!max.HasValue || max.Equals(defaultMax)))
					error = GetMinError(fieldName, min, formatter);
				else if (knownRange && (!min.HasValue || min.Equals(defaultMin)))
					error = GetMaxError(fieldName, max, formatter);
				else
					error = GetBetweenError(fieldName, min, max, formatter);
			}

			return error == null;
		}

		/// <summary>
		/// Reports the built-in MinValue and MaxValue for numeric, char, DateTime and
		/// DateTimeOffset types; any other T gets default values and false, which forces the
		/// between message.
		/// </summary>
		private static bool GetKnownTypeRange<T>(out T min, out T max) where T : IComparable
		{
			Type type = typeof(T);

			if (type == typeof(double))
			{
				// The cast goes through object because a generic T cannot be cast from double
				// directly.
				min = (T)(object) double.MinValue;
				max = (T)(object) double.MaxValue;
			}
			else if (type == typeof(int))
			{
				min = (T)(object) int.MinValue;
				max = (T)(object) int.MaxValue;
			}
			else if (type == typeof(short))
			{
				min = (T) (object) short.MinValue;
				max = (T) (object) short.MaxValue;
			}
			else if (type == typeof(long))
			{
				min = (T) (object) long.MinValue;
				max = (T) (object) long.MaxValue;
			}
			else if (type == typeof(uint))
			{
				min = (T) (object) uint.MinValue;
				max = (T) (object) uint.MaxValue;
			}
			else if (type == typeof(ushort))
			{
				min = (T) (object) ushort.MinValue;
				max = (T) (object) ushort.MaxValue;
			}
			else if (type == typeof(ulong))
			{
				min = (T) (object) ulong.MinValue;
				max = (T) (object) ulong.MaxValue;
			}
			else if (type == typeof(float))
			{
				min = (T)(object) float.MinValue;
				max = (T)(object) float.MaxValue;
			}
			else if (type == typeof(byte))
			{
				min = (T) (object) byte.MinValue;
				max = (T) (object) byte.MaxValue;
			}
			else if (type == typeof(decimal))
			{
				min = (T) (object) decimal.MinValue;
				max = (T) (object) decimal.MaxValue;
			}
			else if (type == typeof(sbyte))
			{
				min = (T) (object) sbyte.MinValue;
				max = (T) (object) sbyte.MaxValue;
			}
			else if (type == typeof(char))
			{
				min = (T) (object) char.MinValue;
				max = (T) (object) char.MaxValue;
			}
			else if (type == typeof(DateTime))
			{
				min = (T)(object) DateTime.MinValue;
				max = (T)(object) DateTime.MaxValue;
			}
			else if (type == typeof(DateTimeOffset))
			{
				min = (T)(object)DateTimeOffset.MinValue;
				max = (T)(object)DateTimeOffset.MaxValue;
			}
			else
			{
				min = default(T);
				max = default(T);
				return false;
			}

			return true;
		}

		/// <summary>
		/// A formatter that is null or returns null falls back to ToString on the bound.
		/// </summary>
		private static string GetBetweenError<T>(string fieldName, T min, T max, IFormatter formatter = null)
		{
			fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
			string minString = formatter?.Format(min) ?? min.ToString();
			string maxString = formatter?.Format(max) ?? max.ToString();
			return string.Format(LibraryResources.DataValidation_MustBeBetween, fieldName, minString, maxString);
		}

		private static string GetMinError<T>(string fieldName, T min, IFormatter formatter = null)
		{
			fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
			string minString = formatter?.Format(min) ?? min.ToString();
			return string.Format(LibraryResources.DataValidation_CannotBeLessThan, fieldName, minString);
		}

		private static string GetMaxError<T>(string fieldName, T max, IFormatter formatter = null)
		{
			fieldName = ObjectValidation.FieldNameOrDefault(fieldName);
			string maxString = formatter?.Format(max) ?? max.ToString();
			return string.Format(LibraryResources.DataValidation_CannotBeGreaterThan, fieldName, maxString);
		}
	}
}
