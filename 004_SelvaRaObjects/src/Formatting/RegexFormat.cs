using System.Text.RegularExpressions;

/// <summary>
/// As a general rule, only the presence and format of the first number in a string is relevant.
/// </summary>
namespace SelvaRa.Objects.Formatting
{
    public static class RegexFormat
    {
        public const string HorzSpaceReg = "[ \t\u3000]*";
        public const string DoubleReg    = @"-?(?:\d+\.?\d*|\.\d+)";
        public const string IntReg       = @"(?<![\d.])-?\d+(?![\d.])";
        /// <summary>
        /// Alternatives are tried left to right inside the optional group, and "u", "µ" (micro
        /// sign) or "μ" (Greek mu, as NumberFormat writes it) are all accepted for micro.
        /// </summary>
        public const string UnitsReg     = @"%|pp[bm]C?|[uµμ]S\/cm|[uµμ]L";

        #region Matches (not entire string)

        /// <summary>
        /// The lazy prefix lets the first integer win, and the lookarounds keep it from matching
        /// the digits of a decimal such as 3.5.
        /// </summary>
        private static Regex IntAnywhereFormat = new Regex (@"(.*?)[ \t\u3000]*(" + IntReg + @")[ \t\u3000]*(" + UnitsReg + @")?[ \t\u3000]*(.*)");

        /// <summary>
        /// The lazy prefix makes the first number win; group 2 is the number, group 3 the optional
        /// unit, group 4 the remaining text.
        /// </summary>
        private static Regex ResultAnywhereFormat = new Regex(@"(.*?)[ \t\u3000]*(" + DoubleReg + @")[ \t\u3000]*(" + UnitsReg + @")?[ \t\u3000]*(.*)");

        public static Match MatchDoubleAnywhere(string text) => ResultAnywhereFormat.Match(text);

        public static Match MatchIntAnywhere(string text) => IntAnywhereFormat.Match(text);

        #endregion

        #region Full matches (large priority, execute last)

        /// <summary>
        /// A number with an optional unit and only horizontal space around them, so "12.5 ppm" and
        /// a unitless result such as an R-squared of "0.9995" both match, but "12.5 kg" does not.
        /// </summary>
        private static Regex ResultExclusiveFormat = new Regex(@"^[ \t\u3000]*(" + DoubleReg + @")[ \t\u3000]*(" + UnitsReg + @")?[ \t\u3000]*$");

        public static Match MatchResult(string text) => ResultExclusiveFormat.Match(text);

        /// <summary>
        /// The units text is inserted as raw pattern, so a caller may pass alternatives such as
        /// "mg|g"; any regex metacharacters in it take effect.
        /// </summary>
        public static Match MatchResultWithUnits(string text, string units) => 
            Regex.Match(text, @"^[ \t\u3000]*(" + DoubleReg + @")[ \t\u3000]*(?:" + units + @")[ \t\u3000]*$");

        #endregion
    }
}
