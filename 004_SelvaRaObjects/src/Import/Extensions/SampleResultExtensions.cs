/*
 * Writes analyzer text readings for TOC, RCond and TCond into a SampleResult. It detects
 * limit-of-detection markers ("<" for TOC, ">" for conductivity) and records them as bits in
 * LimitFlags. Each flagged value is stored as an extreme sentinel number instead of being parsed.
 * Resistivity analyzers store their readings in Res/TRes, and a zero-temperature reading clears
 * Res/TRes.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using System;
using System.Linq;

namespace SelvaRa.Objects.Import.Extensions
{
    public static class SampleResultExtensions
    {
        public static void ConvertLodValues(this SampleResult sampleResult,
            AnalyzerType analyzerType, string toc, string rCond, string tCond, bool hasZeroTemp, bool isResistivity = false)
        {
            LodDataType toCLodValue = LodDataType.None;
            LodDataType rCondLodValue = LodDataType.None;
            LodDataType tCondLodValue = LodDataType.None;

            // Only the text after the first '<' is parsed. For example, "<0.03" gives 0.03, which
            // matches the first known limit.
            if (toc?.Contains("<") == true)
            {
                var tocValue = toc.Split('<')[1].Trim().ToNullableDecimal();

                // Only the limits 0.03 and 4 are recognized. Any other value is logged, leaves the
                // flag at None, and falls back to parsing the whole text below.
                if (tocValue == .03m)
                {
                    toCLodValue = LodDataType.TOC_Less_Than_Point_03;
                }
                else if (tocValue == 4m)
                {
                    toCLodValue = LodDataType.TOC_Less_Than_4;
                }
                else
                {
                    Log.Error($"Unknown LOD value '{tocValue}' for TOC on analyzer type {analyzerType}");
                }
            }

            // A flagged TOC is stored as the negative of the largest decimal(15,5) value, while
            // the conductivities below use the positive maximum. Downstream code can then tell
            // below-limit values from above-limit values.
            sampleResult.TOC = toCLodValue != LodDataType.None ? -NumberFormat.MaxSqlDecimal(15, 5) : toc?.ToNullableDecimal();

            // Zero temperature clears the resistivity fields and leaves TOC as set above. RCond
            // and TCond are left untouched.
            if (hasZeroTemp)
            {
                sampleResult.Res = null;
                sampleResult.TRes = null;
            }
            else if (!isResistivity)
            {
                if (rCond?.Contains(">") == true)
                {
                    var rCondValue = rCond.Split('>')[1].Trim().ToNullableDecimal();

                    // Any '>' value other than 60 (or 38 for TCond) is logged and then parsed as
                    // ordinary text.
                    if (rCondValue == 60)
                    {
                        rCondLodValue = LodDataType.RCond_Greater_Than_60;
                    }
                    else
                    {
                        Log.Error($"Unknown LOD value '{rCondValue}' for RCond on analyzer type {analyzerType}");
                    }
                }

                if (tCond?.Contains(">") == true)
                {
                    var tCondValue = tCond.Split('>')[1].Trim().ToNullableDecimal();

                    if (tCondValue == 38)
                    {
                        tCondLodValue = LodDataType.TCond_Greater_Than_38;
                    }
                    else
                    {
                        Log.Error($"Unknown LOD value '{tCondValue}' for TCond on analyzer type {analyzerType}");
                    }
                }

                sampleResult.RCond = rCondLodValue != LodDataType.None ? NumberFormat.MaxSqlDecimal(15, 5) : rCond?.ToNullableDecimal();
                sampleResult.TCond = tCondLodValue != LodDataType.None ? NumberFormat.MaxSqlDecimal(15, 5) : tCond?.ToNullableDecimal();
            }
            else
            {
                sampleResult.Res = rCond?.ToNullableDecimal();
                sampleResult.TRes = tCond?.ToNullableDecimal();
            }

            // The detected flags are ORed into the existing LimitFlags, so bits set earlier are
            // kept.
            sampleResult.LimitFlags = (short)(sampleResult.LimitFlags | (short)toCLodValue | (short)rCondLodValue | (short)tCondLodValue);
        }
    }
}
