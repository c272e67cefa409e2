using System;
using System.Globalization;
using SelvaRa.Library;
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Data.Validation;
using Xunit;

namespace SelvaRa.Tests.Library
{
    public class ValidationTests
    {
        [Fact]
        public void RangeValidationAcceptsTheInclusiveBoundsAndNamesTheBrokenOne()
        {
            Assert.True(RangeValidation.Validate(1, new Range<int>(1, 365), out var error, "Days"));
            Assert.Null(error);
            Assert.True(RangeValidation.Validate(365, 1, 365, out error, "Days"));

            Assert.False(RangeValidation.Validate(0, 1, 365, out error, "Days"));
            Assert.Equal("Days must be between 1 and 365.", error);

            // A bound at the type's limit is open, so only the other bound is reported.
            Assert.False(RangeValidation.Validate(-1, 0, int.MaxValue, out error, "Count"));
            Assert.Equal("Count cannot be less than 0.", error);
            Assert.False(RangeValidation.Validate(11, int.MinValue, 10, out error));
            Assert.Equal("Value cannot be greater than 10.", error);
        }

        [Fact]
        public void RangeValidationOfNullableValuesFollowsAllowNull()
        {
            Assert.False(RangeValidation.Validate((int?)null, new Range<int>(1, 5), out var error, "Level"));
            Assert.Equal("Level must be between 1 and 5.", error);
            Assert.True(RangeValidation.Validate((int?)null, new Range<int>(1, 5), out error, "Level", allowNull: true));
            Assert.False(RangeValidation.Validate((int?)0, (int?)1, (int?)null, out error, "Level"));
            Assert.Equal("Level cannot be less than 1.", error);
        }

        [Fact]
        public void StringValidationChecksEmptinessLengthAndCharacters()
        {
            Assert.False(StringValidation.ValidateLength("   ", null, null, out var error, "Path"));
            Assert.Equal("Path cannot be empty.", error);
            Assert.True(StringValidation.ValidateLength("", 1, 50, out error, "Name", required: false));
            Assert.True(StringValidation.ValidateLength("", new Range<int>(0, 40), out error, "Header"));
            Assert.False(StringValidation.ValidateLength("abc", new Range<int>(4, 20), out error, "User ID"));
            Assert.Equal("User ID must be between 4 and 20 characters long.", error);
            Assert.True(StringValidation.ValidateLength("  abcd  ", 1, 4, out error, fillerOnly: true));

            Assert.False(StringValidation.ValidateInvalidCharacters("a,b", ",", out error, "Reason"));
            Assert.Equal("Reason contains invalid characters.", error);
            Assert.True(StringValidation.ValidateInvalidCharacters("report_1", new System.Text.RegularExpressions.Regex(@"[^\w]"), out error));
        }

        [Fact]
        public void UtcParserMarksGoodInputUtcAndRejectsBadInput()
        {
            Assert.True(UtcParser.TryParseExactUtc("2021-03-04 05:06:07", "yyyy-MM-dd HH:mm:ss", out var date, CultureInfo.InvariantCulture));
            Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc), date);
            Assert.Equal(DateTimeKind.Utc, date.Kind);
            Assert.False(UtcParser.TryParseExactUtc("04/03/2021", "yyyy-MM-dd HH:mm:ss", out _, CultureInfo.InvariantCulture));
            Assert.False(UtcParser.TryParseUtc("not a date", out _, CultureInfo.InvariantCulture));

            Assert.Null(UtcParser.ParseNullableUtcDateTimeOffset("not a date", CultureInfo.InvariantCulture));
            var offset = UtcParser.ParseNullableUtcDateTimeOffset("2021-03-04T05:06:07", CultureInfo.InvariantCulture);
            Assert.Equal(TimeSpan.Zero, offset.Value.Offset);
            Assert.Throws<FormatException>(() => UtcParser.ParseUtcDateTime("not a date", CultureInfo.InvariantCulture));

            // The clock fields stay and the zone's offset is put in their place.
            var zone = TimeZoneInfo.CreateCustomTimeZone("Plus2", TimeSpan.FromHours(2), "Plus2", "Plus2");
            var rebuilt = UtcParser.RebuildTimestampWithOffset(offset, zone).Value;
            Assert.Equal(new DateTimeOffset(2021, 3, 4, 5, 6, 7, TimeSpan.FromHours(2)), rebuilt);
            Assert.Equal(TimeSpan.FromHours(2), rebuilt.Offset);
        }
    }
}
