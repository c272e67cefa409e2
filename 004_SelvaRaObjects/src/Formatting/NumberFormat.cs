/*
 * Turns measured values (concentration, conductivity, resistivity, temperature, percent, flow rate
 * and flush time) into culture-formatted display strings, with an optional unit suffix and a
 * fallback string when the value is null. The vial methods pick a formatter from the vial's sample
 * type: IC types use IC concentration fields, conductivity types use conductivity fields, and
 * every other type uses TOC fields. Most numeric output goes through GetSigFigString for
 * significant-figure text, while GetDecimalString rounds half-up with M9Rounding before applying a
 * fixed number of decimals. TocLod merges caller LOD flags with Lod.CheckTocLod and swaps the
 * number for a localized below-limit label. Display culture is read from
 * LanguageManager.CurrentCulture on each call; GetDecimal parses with the supplied culture, or the
 * invariant culture when none is given.
 */
namespace SelvaRa.Objects.Formatting
{
    using SelvaRa.Localization;
    using SelvaRa.Objects.Data;
    using SelvaRa.Objects.Data.Constants;
    using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;
    using SampleType = SelvaRa.Objects.Data.Constants.SampleType;
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Formats numbers into strings for display
    /// </summary>
    public static class NumberFormat
    {
        /// <summary>
        /// Splits a string into the first two capture groups of RegexFormat.MatchResult, taken as
        /// the number text and the unit text. It throws ArgumentException when there is no match,
        /// which GetDecimal catches and turns into null.
        /// </summary>
        private static (string result, string units) SplitValue(string value)
        {
            var match = RegexFormat.MatchResult(value);
            if (match.Success)
            {
                return (match.Groups[1].Value, match.Groups[2].Value);
            }
            else
            {
                throw new ArgumentException("value does not contain a number");
            }
        }

        /// <summary>
        /// Attempts to get decimal value from object or string
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public static decimal? GetDecimal(object value, CultureInfo culture = null)
        {
            // Stays null for any type not handled below (for example float, long or a null
            // argument) and for strings that do not parse. The catch also absorbs the
            // double-to-decimal cast failing on NaN, infinity or magnitudes beyond decimal's
            // range.
            decimal? decValue = null;

            try
            {
                if (value is decimal)
                {
                    decimal typedValue = (decimal)value;

                    decValue = typedValue;
                }
                else if (value is double)
                {
                    double typedValue = (double)value;

                    decValue = (decimal)typedValue;
                }
                else if (value is string)
                {
                    // Only the number part is parsed; the unit text is dropped.
                    var (result, units) = SplitValue((string)value);
                    string strValue = result;

                    // These styles accept a sign, a decimal point, group separators, an exponent
                    // and surrounding spaces, so invariant text such as "1,234.5" or "1.2E3"
                    // parses. Currency symbols and parentheses are rejected.
                    const NumberStyles NUMSTYLE_AUTOCONCENTRATE = (NumberStyles.AllowDecimalPoint |
                                                 NumberStyles.AllowLeadingSign |
                                                 NumberStyles.AllowLeadingWhite |
                                                 NumberStyles.AllowTrailingWhite |
                                                 NumberStyles.AllowExponent |
                                                 NumberStyles.AllowThousands);

                    decimal dVal;
                    if (decimal.TryParse(strValue, NUMSTYLE_AUTOCONCENTRATE, culture?.NumberFormat ?? NumberFormatInfo.InvariantInfo, out dVal))
                    {
                        decValue = dVal;
                    }
                }
                else if (value is int)
                {
                    var typedValue = (int)value;

                    decValue = (decimal)typedValue;
                }
            }
            catch
            {
                decValue = null;
            }
            return decValue;
        }

        /// <summary>
        /// format a decimal's string to limit the significant figures displayed.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sigFigs"></param>
        /// <returns></returns>
        public static string GetSigFigString(decimal value, int sigFigs)
        {
            // Works in double so Math.Pow and the "G" format can be used; the culture's decimal
            // separator is needed later to decide whether to pad.
            double doubleValue = (double)value;
            string decimalSep = LanguageManager.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            string formattedValue;
            // At or above 10^sigFigs the "G" format would switch to exponent notation (G3 of 1000
            // gives "1E+03"), so the integer part is truncated and printed whole instead. This
            // branch's ToString has no provider and uses the thread's current culture.
            if (Math.Abs(doubleValue) >= Math.Pow(10, sigFigs))
            {
                formattedValue = Math.Truncate(doubleValue).ToString();
            }
            else
            {
                formattedValue = doubleValue.ToString("G" + sigFigs, LanguageManager.CurrentCulture);
            }

            // Padding counts characters, not digits. For 2 with sigFigs 3, "G3" gives "2", which
            // is shorter than 3, so it becomes "2." and then "2.00". For 12.5, "12.5" already has
            // 4 characters (3 digits plus separator), so it stays as is.
            int minLength = sigFigs;
            // A minus sign takes up one character, so the target grows by one: -2 with sigFigs 3
            // ends as "-2.00".
            if (formattedValue.Contains("-"))
            {
                ++minLength;
            }

            if (!formattedValue.Contains(decimalSep))
            {
                // Integers that already have enough characters, such as "123" with sigFigs 3, get
                // no separator and no zeros.
                if (formattedValue.Length < minLength)
                {
                    formattedValue += decimalSep;
                    ++minLength;
                }
            }
            else
            {
                // The separator already present takes up one character of the target length.
                ++minLength;
            }

            while (formattedValue.Length < minLength)
            {
                formattedValue += "0";
            }

            return formattedValue;
        }

        /// <summary>
        /// format a decimal's string to limit to a decimal precision. M9 does not default round, so create rounded value first, to help ensure pass vs fail
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public static string GetDecimalString(decimal value, int decimals)
        {
            // Builds a composite format such as "{0:0.00}" for decimals 2; decimals of 0 or less
            // give "{0:0}", which shows no fractional part.
            var outputFormat = new StringBuilder("{0:0" + ((decimals > 0) ? "." : ""));
            for (int i = 0; i < decimals; ++i)
            {
                outputFormat.Append("0");
            }
            outputFormat.Append("}");

            // Rounding here first means string.Format's own rounding sees a value that already has
            // the requested number of decimals.
            var rounded = M9Rounding(value, decimals);
            var stringValue = string.Format(LanguageManager.CurrentCulture, outputFormat.ToString(), rounded);
            return stringValue;
        }

        private static decimal M9Rounding(decimal value, int precision)
        {
            // Rounds half-up toward positive infinity. For 2.345 at precision 2: 234.5 + 0.5 =
            // 235, floor 235, /100 = 2.35. For -2.345: -234.5 + 0.5 = -234, giving -2.34.
            decimal factor = (decimal)Math.Pow(10, precision);
            var val = (Math.Floor((value * factor) + new decimal(0.5)) / factor);
            return val;
        }

        /// <summary>
        /// Converts average to be displayed
        /// </summary>
        /// <param name="vial"></param>
        /// <param name="appendUnits"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string VialAverage(VialResult vial, bool appendUnits = true, string fallback = "---")
        {
            var analyzerType = vial.Analyzer.AnalyzerTypeId;
            // SampleTypeId is nullable; .Value throws InvalidOperationException when the vial has
            // no sample type.
            var vialType = (SampleType)vial.SampleTypeId.Value;

            string result = null;
            switch (vialType)
            {
                // IC vials do not display an LOD type
                case SampleType.ICCal_Deprecated:
                case SampleType.IC_Calibration:
                case SampleType.IC_Verification:
                    result = IC(vial.icAvg, appendUnits, fallback);
                    break;

                case SampleType.CondCalVer_Deprecated:
                case SampleType.Cond_Calibration:
                case SampleType.Cond_Verification:
                    result = Conductivity(vial.tCondAvg, appendUnits, fallback: fallback);
                    break;

                // Others are checked for LOD
                default:
                    // Only this branch uses the vial's analyzer type, which Lod.CheckTocLod needs
                    // to decide whether the average is below a detection limit.
                    result = TocLod(vial.tocAvg, vial.AnalyzerType, appendUnits, fallback: fallback);
                    break;
            }

            // Each branch already returns fallback for a null value; this also covers a null
            // string coming back from a formatter.
            return result ?? fallback;
        }

        /// <summary>
        /// Converts standard deviation and limit of detection based on AnalyzerType
        /// </summary>
        /// <param name="vial"></param>
        /// <param name="appendUnits"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string VialStdDev(VialResult vial, bool appendUnits = true, string fallback = "---")
        {
            var analyzerType = vial.Analyzer.AnalyzerTypeId;
            var vialType = (SampleType)vial.SampleTypeId.Value;

            string result = null;
            switch (vialType)
            {
                case SampleType.ICCal_Deprecated:
                case SampleType.IC_Calibration:
                case SampleType.IC_Verification:
                    result = IC(vial.icStd, appendUnits, fallback: fallback);
                    break;

                case SampleType.CondCalVer_Deprecated:
                case SampleType.Cond_Calibration:
                case SampleType.Cond_Verification:
                    result = Conductivity(vial.tCondStd, appendUnits, fallback: fallback);
                    break;

                default:
                    // Unlike VialAverage, the TOC standard deviation goes straight to
                    // Concentration, so no below-limit label replaces it.
                    result = Concentration(vial.tocStd, appendUnits, fallback: fallback);
                    break;
            }

            return result ?? fallback;
        }

        /// <summary>
        /// Converts Relative stan dev and limit of detection based on AnalyzerType
        /// </summary>
        /// <param name="vial"></param>
        /// <param name="appendUnits"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string VialRsd(VialResult vial, bool appendUnits = true, string fallback = "---")
        {
            var analyzerType = vial.Analyzer.AnalyzerTypeId;
            var vialType = (SampleType)vial.SampleTypeId.Value;

            string result = null;
            // Every branch formats as a percent; the sample type only chooses which RSD field is
            // shown.
            switch (vialType)
            {
                // IC does not have an LOD on toc, uses units of '%'
                case SampleType.ICCal_Deprecated:
                case SampleType.IC_Calibration:
                case SampleType.IC_Verification:
                    result = Percent(vial.icRsd, appendUnits, fallback);
                    break;

                case SampleType.CondCalVer_Deprecated:
                case SampleType.Cond_Calibration:
                case SampleType.Cond_Verification:
                    result = Percent(vial.tCondRsd, appendUnits, fallback);
                    break;

                // remaining sample types use tocRsd
                default:
                    result = Percent(vial.tocRsd, appendUnits, fallback);
                    break;
            }

            return result ?? fallback;
        }

        /// <summary>
        /// Converts Expected or Adjusted to be displayed based on Vial Type
        /// </summary>
        /// <param name="vial"></param>
        /// <param name="expOrAdj"></param>
        /// <param name="appendUnits"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string VialExpOrAdj(VialResult vial, decimal? expOrAdj, bool appendUnits = true, string fallback = "---")
        {
            string result = null;

            var vialType = (SampleType)vial.SampleTypeId.Value;

            // result is either TOC, IC, Conductivity/TCond/RCond
            switch (vialType)
            {
                case SampleType.ICCal_Deprecated:
                case SampleType.IC_Calibration:
                case SampleType.IC_Verification:
                    result = IC(expOrAdj, appendUnits, fallback);
                    break;

                case SampleType.CondCalVer_Deprecated:
                case SampleType.Cond_Calibration:
                case SampleType.Cond_Verification:
                    result = Conductivity(expOrAdj, appendUnits, fallback: fallback);
                    break;

                // all remaining cal types use TOC
                default:
                    result = TocLod(expOrAdj, vial.AnalyzerType, appendUnits, fallback: fallback);
                    break;
            }
            return result ?? fallback;
        }

        /// <summary>
        /// Converts TOC Limit of detection based on AnalyzerType and sample
        /// </summary>
        /// <param name="ppb"></param>
        /// <param name="appendUnits"></param>
        /// <param name="fallback"></param>
        /// <returns></returns>
        public static string TocLod(decimal? ppb, AnalyzerType analyzerType, bool appendUnits = true, string fallback = "---")
        {
            // Passes no caller flags, so only Lod.CheckTocLod decides whether a below-limit label
            // is shown.
            return TocLod(ppb, analyzerType, LodDataType.None, appendUnits, fallback);
        }

        public static string TocLod(decimal? ppb, AnalyzerType analyzerType, LodDataType lod, bool appendUnits = true, string fallback = "---")
        {
            // Flags are OR-combined. The switch compares the whole value exactly, so if more than
            // one flag is set the combined value matches neither case and the number is formatted
            // instead.
            lod |= Lod.CheckTocLod(analyzerType, ppb);

            switch (lod)
            {
                case LodDataType.TOC_Less_Than_Point_03:
                    return appendUnits ? DsResources.LodToc_Below3HundredthsPpb : DsResources.LodToc_Below3Hundredths;

                case LodDataType.TOC_Less_Than_4:
                    return appendUnits ? DsResources.LodToc_Below4Ppb : DsResources.LodToc_Below4;

                default:
                    return Concentration(ppb, appendUnits, fallback: fallback);
            }
        }

        public static string RCondLod(decimal? conductivity, AnalyzerType analyzerType, LodDataType lod, bool appendUnits = true, string fallback = "---")
        {
            // HasFlag lets the label win even when other LOD bits are also set.
            if (lod.HasFlag(LodDataType.RCond_Greater_Than_60))
            {
                return appendUnits ? DsResources.LodCond_Above60Units : DsResources.LodCond_Above60;
            }
            return Conductivity(conductivity, appendUnits, fallback: fallback);
        }

        public static string TCondLod(decimal? conductivity, AnalyzerType analyzerType, LodDataType lod, bool appendUnits = true, string fallback = "---")
        {
            if (lod.HasFlag(LodDataType.TCond_Greater_Than_38))
            {
                return appendUnits ? DsResources.LodCond_Above38Units : DsResources.LodCond_Above38;
            }
            return Conductivity(conductivity, appendUnits, fallback: fallback);
        }

        public static string CondRef(decimal? conductivity, bool appendUnits = true, string fallback = "---")
        {
            // Reference conductivity is shown with 3 significant figures instead of Conductivity's
            // default 4.
            return Conductivity(conductivity, appendUnits, 3, fallback: fallback);
        }

        /// <summary>
        /// Declared as an extension on decimal?, so it can be called as value.TocNoLod(); it
        /// formats with no LOD check.
        /// </summary>
        public static string TocNoLod(this decimal? ppb, bool appendUnits = true, string fallback = "---")
        {
            return Concentration(ppb, appendUnits, fallback: fallback);
        }

        public static string IC(decimal? ppb, bool appendUnits = true, string fallback = "---")
        {
            return Concentration(ppb, appendUnits, fallback: fallback);
        }

        public static string TC(decimal? ppb, bool appendUnits = true, string fallback = "---")
        {
            return Concentration(ppb, appendUnits, fallback: fallback);
        }

        public static string Concentration(decimal? ppb, bool appendUnits, string fallback = "---")
        {
            if (!ppb.HasValue)
            {
                return fallback;
            }

            // Concentrations always use 3 significant figures.
            string concentration = GetSigFigString(ppb.Value, 3);
            string units = string.Empty;

            if (appendUnits)
            {
                // The switch to ppm tests the formatted text, re-parsed with NumberStyles.Float in
                // the same culture. This means values that round up are caught: 999.6 becomes
                // "1E+03" under G3, parses as 1000, and is reformatted from 0.9996 as "1.00 ppm".
                // With appendUnits false the "1E+03" text is returned as it is.
                if (Math.Abs(decimal.Parse(concentration, NumberStyles.Float, LanguageManager.CurrentCulture)) >= 1000)
                {
                    concentration = GetSigFigString(ppb.Value / 1000, 3);
                    units = " ppm";
                }
                else
                {
                    units = " ppb";
                }
            }

            return concentration + units;
        }

        /// <summary>
        /// convert Temperature to string while preserving a variable value from a null
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public static string Temperature(decimal? temp, bool appendUnits = true, string fallback = "---")
        {
            if (!temp.HasValue)
            {
                return fallback;
            }
            // Shows one fixed decimal place in the display culture, for example 21.46 becomes
            // "21.5".
            string temperature = temp.HasValue ? temp.Value.ToString("F1", LanguageManager.CurrentCulture) : null;

            string degreeSymbol = "°";
            if (appendUnits)
            {
                temperature = temperature + " " + degreeSymbol + "C";
            }
            return temperature;
        }

        /// <summary>
        /// format Conductivity decimal to string with the given Sig figs or the fallback
        /// </summary>
        /// <param name="conductivity"></param>
        /// <param name="sigFigs"></param>
        /// <param name="fallback"></param>
        /// <param name="appendUnits"></param>
        /// <returns></returns>
        public static string Conductivity(decimal? conductivity, bool appendUnits = true, int sigFigs = 4, string fallback = "---")
        {
            if (!conductivity.HasValue)
            {
                return fallback;
            }

            // Defaults to 4 significant figures; CondRef passes 3.
            string value = GetSigFigString(conductivity.Value, sigFigs);
            string units = string.Empty;
            if (appendUnits)
            {
                units = " μS/cm";
                value += units;
            }
            return value;
        }

        /// <summary>
        /// format resistivity decimal to string with the given Sig figs or the fallback
        /// </summary>
        /// <param name="resistivity"></param>
        /// <param name="sigFigs"></param>
        /// <param name="fallback"></param>
        /// <param name="appendUnits"></param>
        /// <returns></returns>
        public static string Res(decimal? resistivity, bool appendUnits = true, int sigFigs = 4, string fallback = "---")
        {
            if (!resistivity.HasValue)
            {
                return fallback;
            }

            // Uses the same significant-figure rule as Conductivity, with a resistivity unit
            // suffix.
            string value = GetSigFigString(resistivity.Value, sigFigs);
            string units = string.Empty;
            if (appendUnits)
            {
                units = " MΩ-cm";
                value += units;
            }
            return value;
        }

        public static string Percent(this decimal? percent, bool appendUnits = true, string fallback = "---")
        {
            if (!percent.HasValue)
            {
                return fallback;
            }

            // PercentValue handles the sign, so a negative RSD keeps a leading "-".
            string percentString = PercentValue(percent.Value);

            if (appendUnits)
            {
                percentString = percentString + " %";
            }

            return percentString;
        }

        /// <summary>
        /// format nullable float flow rate to string while preserving nullable type
        /// </summary>
        /// <param name="flowRate"></param>
        /// <returns></returns>
        public static string FlowRate(decimal? flowRate, bool appendUnits = true, string fallback = "---")
        {
            if (!flowRate.HasValue)
            {
                return fallback;
            }

            // Shows one fixed decimal place in the display culture.
            string flowString = flowRate.Value.ToString("F1", LanguageManager.CurrentCulture);

            if (appendUnits)
            {
                flowString = flowString + " µL/min";
            }

            return flowString;
        }

        /// <summary>
        /// Formats the flow rate, or returns the auto label when auto reagents are used.
        /// </summary>
        /// <param name="flowRate"></param>
        /// <param name="useAutoReagents"></param>
        /// <returns></returns>
        public static string FlowRateWithAutoreagentMask(decimal? flowRate, bool useAutoReagents = false)
        {
            // A null rate gives an empty string rather than the usual fallback. It is checked
            // before the auto flag, so a null rate never shows the auto label.
            if (!flowRate.HasValue)
            {
                return string.Empty;
            }

            if (!useAutoReagents)
            {
                // Relies on FlowRate's defaults, so the unit suffix is always added.
                return FlowRate(flowRate);
            }
            else
            {
                return DpResources.VialReport_lblAuto;
            }
        }

        /// <summary>
        /// formats a decimal coefficient value to 4 decimal places
        /// </summary>
        /// <param name="coefficient"></param>
        /// <returns></returns>
        public static string LinearCoefficient(decimal coefficient)
        {
            // Always four decimals, with no significant-figure padding.
            return coefficient.ToString("F4", LanguageManager.CurrentCulture);
        }

        public static string ConcentrationSumOfSquares(decimal? ppb, bool appendUnits = true, string fallback = "---")
        {
            if (!ppb.HasValue)
            {
                return fallback;
            }

            // ToString("F2") and decimal.Parse below take no provider, so both use the thread's
            // current culture rather than LanguageManager.CurrentCulture; this keeps the parse
            // consistent with the text it reads.
            string concentration = ppb.HasValue ? ppb.Value.ToString("F2") : null;
            string units = string.Empty;

            if (appendUnits)
            {
                // The threshold tests the rounded text: 999.996 prints as "1000.00", so it
                // switches and becomes "1.00" from 0.999996.
                if (Math.Abs(decimal.Parse(concentration)) >= 1000)
                {
                    concentration = (ppb.Value / 1000).ToString("F2");
                    units = " ppm²";
                }
                else
                {
                    units = " ppb²";
                }
            }

            return concentration + units;
        }

        public static string TemperatureStdDev(decimal? temp, bool appendUnits = true, string fallback = "---")
        {
            if (!temp.HasValue)
            {
                return fallback;
            }
            // Two decimals, one more than Temperature, for the standard deviation.
            string temperature = temp.HasValue ? temp.Value.ToString("F2", LanguageManager.CurrentCulture) : null;

            string degreeSymbol = "°";
            if (appendUnits)
            {
                temperature = temperature + " " + degreeSymbol + "C";
            }
            return temperature;
        }

        private static string PercentValue(decimal value)
        {
            // Formats the absolute value and prefixes an ASCII hyphen, so the sign does not depend
            // on the culture's negative sign. For -2 this gives "-" + "2.00".
            if (value < 0)
            {
                var absolute_string = PercentValue(value * decimal.MinusOne);
                return "-" + absolute_string;
            }

            return GetSigFigString(value, 3);
        }

        public static string FlushTime(int? flushTime, bool appendUnits = true, string fallback = "---")
        {
            if (!flushTime.HasValue)
                return fallback;

            // Whole seconds in the display culture, followed by a localized seconds label.
            string value = (flushTime.HasValue) ? flushTime.Value.ToString(LanguageManager.CurrentCulture) : null;

            if (appendUnits)
            {
                value = value + " " + DpResources.ResultExport_sec;
            }
            return value;
        }

        public static decimal MaxSqlDecimal(int precision = 15, int scale = 5)
        {
            // Gives the largest value with precision - scale integer digits and scale fraction
            // digits, all nines. For the defaults 15 and 5: 10^10 - 10^-5 = 9999999999.99999.
            return (decimal)(Math.Pow(10, precision - scale) - Math.Pow(10, -scale));
        }
    }
}
