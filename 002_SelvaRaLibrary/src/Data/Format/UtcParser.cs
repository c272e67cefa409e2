/*
 * Parses date and time text and marks the result as UTC, or rebuilds timestamps with a time zone's
 * offset. The parse methods never convert the clock value; they only change its Kind, so text that
 * held a local time keeps the same hour but is labelled UTC. A null culture falls back to the
 * current culture.
 */
using System;
using System.Globalization;

namespace SelvaRa.Library.Data.Format
{
	public static class UtcParser
	{
		public static bool TryParseExactUtc(string text, string format, out DateTime date, CultureInfo cultureInfo = null)
		{
			if (DateTime.TryParseExact(text, format, cultureInfo, DateTimeStyles.None, out var parsedDate))
			{
				date = DateTime.SpecifyKind(parsedDate, DateTimeKind.Utc);
				return true;
			}

			// On failure the out value holds the current local time, not parsed data, so callers
			// must go by the return value.
			date = DateTime.Now;
			return false;
		}

		public static bool TryParseUtc(string text, out DateTime date, CultureInfo cultureInfo = null)
		{
			if (DateTime.TryParse(text, cultureInfo, DateTimeStyles.None, out var parsedDate))
			{
				date = DateTime.SpecifyKind(parsedDate, DateTimeKind.Utc);
				return true;
			}

			date = DateTime.Now;
			return false;
		}

		public static DateTime? ParseNullableUtcDateTime(string text, CultureInfo cultureInfo = null)
		{
			DateTime? parsedDate = DateTime.TryParse(text, cultureInfo, DateTimeStyles.None, out var date) ? date : (DateTime?) null;

			if (!parsedDate.HasValue)
				return null;

			return DateTime.SpecifyKind(parsedDate.Value, DateTimeKind.Utc);
		}

		public static DateTime ParseUtcDateTime(string val, CultureInfo cultureInfo = null)
		{
			// Unlike the Try methods, this throws when the text cannot be parsed.
			return DateTime.SpecifyKind(DateTime.Parse(val, cultureInfo), DateTimeKind.Utc);
		}

		public static DateTimeOffset? ParseNullableUtcDateTimeOffset(string text, CultureInfo cultureInfo = null)
		{
			var offset = ParseNullableUtcDateTime(text, cultureInfo);
			// The value arrives with UTC Kind, so the offset built here is zero.
			return offset == null ? (DateTimeOffset?)null : new DateTimeOffset(offset.Value);
		}

		public static DateTimeOffset? RebuildTimestampWithOffset(DateTimeOffset? timestamp, TimeZoneInfo timeZone)
		{
			if (timestamp != null && timeZone != null)
			{
				TimeSpan offset = timeZone.GetUtcOffset(timestamp.Value);
				if (timestamp?.Offset != offset)
				{
					DateTimeOffset time = timestamp.Value;
					// Keeps the wall-clock fields and swaps only the offset, so the instant moves:
					// 10:30 at +00:00 in a zone at +02:00 becomes 10:30 at +02:00. Ticks below a
					// millisecond are dropped.
					timestamp = new DateTimeOffset(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second,
						time.Millisecond, offset);
				}
			}

			return timestamp;
		}

		public static DateTimeOffset? RebuildTimestampWithOffset(DateTime? timestamp, TimeZoneInfo timeZone)
		{
			DateTimeOffset? ret = null;
			if (timestamp != null && timeZone != null)
			{
				TimeSpan offset = timeZone.GetUtcOffset(timestamp.Value);
				DateTime time = timestamp.Value;
				// Milliseconds are set to zero here, and a null zone yields null rather than the
				// input.
				ret = new DateTimeOffset(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, 0, offset);
			}
			
			return ret;
		}
	}
}
