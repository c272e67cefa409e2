/*
 * Builds protocol records for the M500 qualification and calibration file types from decrypted CSV
 * rows. The constructor picks the parse templates and encrypted size for the file type and
 * version. FillData parses the rows through a template-driven map and stamps each record with the
 * file type, protocol name and type. It pairs the type's summary header names with the raw summary
 * values, then hands each record to ProcessDataRules. That step reads header fields per file type
 * to set the mode, TOC standard or reference conductivity, renames some protocols, reorders
 * linearity vials and names standard vials such as "1.5 ppm TOC".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using CsvHelper;
using CsvHelper.Configuration;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Parsing;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Parsing;
using SelvaRa.Localization;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Services.Import.Factory.M500
{
    internal class M500ProtocolHistoryBuilder : M500RecordBuilder
    {
        private List<M500FileParseTemplate> _parseTemplates;
        private int _version;
        /// <summary>
        /// The number style and the en-US culture are used when parsing header decimals, so "1,500"
        /// and "1.5E3" both read as 1500 whatever the machine's culture is.
        /// </summary>
        private NumberStyles style;
        private CultureInfo culture;

        public M500ProtocolHistoryBuilder(M500ImportFileType fileType, int version) : base(fileType, 0)
        {
            _version = version;
            // Templates and encrypted size are chosen by file type and version together, so the
            // same file type can parse differently per version.
            _parseTemplates = M500ParseTemplateFactory.CreateParseTemplates(fileType, version);
            EncryptedSize = M500ParseTemplateFactory.GetEncryptedSize(fileType, version);
            style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                                                        | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
                                                        | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
            culture = CultureInfo.CreateSpecificCulture("en-US");
        }

        protected override void FillData(M500ImportContainer container, IEnumerable<string> rows)
        {
            // Header names are fixed per file type; an unknown type yields an empty list, so no
            // summary pairs are added for it.
            var headers = GetSummaryHeaders(FileType);
            var records = GetRecords<M500ProtocolRecord>(_parseTemplates, rows);

            records.ForEach(r =>
            {
                r.FileType = FileType;
                r.Name = FileType.ProtocolName();
                r.ProtocolTypeId = new M500ImportUtilities().GetProtocolTypeFromFileType(FileType);
                foreach (var vial in r.Vials)
                {
                    vial.VialModeTypeId = 2;
                }

                // Headers and values pair by position, so RawSummaryValues needs at least as many
                // entries as the header list or the indexer throws; extra raw values are ignored.
                // This runs before ProcessDataRules, which relies on pair positions for TOC
                // linearity.
                for (int i = 0; i < headers.Count; i++)
                {
                    r.SummaryData.Add(new KeyValuePair<string, string>(headers[i], r.RawSummaryValues[i]));
                }

                ProcessDataRules(r, FileType);
            });

            container.ProtocolRecords.AddRange(records);
        }

        /// <summary>
        /// Applies per-file-type rules to one parsed record; types without a case are left as
        /// parsed. Most cases check counts before indexing HeaderData, Vials or TCondParams and do
        /// nothing when there are too few entries.
        /// </summary>
        private void ProcessDataRules(M500ProtocolRecord r, M500ImportFileType fileType)
        {
            switch (fileType)
            {
                default:
                    return;
                case M500ImportFileType.ACCURACY_PRECISION_VERIFICATION:
                    if (r.HeaderData.Count >= 2)
                    {
                        short? scanType;
                        decimal? tocStandard;
                        // The first header field becomes ProtocolModeId and the second
                        // TocStandard; a field that fails to parse becomes null, and a null
                        // standard leaves the vial's sample name unset.
                        if (!short.TryParse(r.HeaderData[0], out var c1))
                        {
                            scanType = null;
                        }
                        else
                        {
                            scanType = c1;
                        }
                        if (!decimal.TryParse(r.HeaderData[1], style, culture, out var c2))
                        {
                            tocStandard = null;
                        }
                        else
                        {
                            tocStandard = c2;
                        }

                        r.ProtocolModeId = scanType;
                        r.TocStandard = tocStandard;

                        // Scan type 14 sets the low-level name; any other value, or null, keeps
                        // the name set in FillData.
                        if (scanType == 14)
                        {
                            r.Name = "Low Level TOC Accuracy/Precision Verification";
                        }
                        // The TOC standard names the second vial; for example, 500 gives "500 ppb
                        // TOC".
                        if (r.Vials.Count >= 2)
                        {
                            PopulateTocStandardSampleName(r.TocStandard, r.Vials[1]);
                        }
                    }

                    return;
                case M500ImportFileType.SINGLE_POINT_TOC_CALIBRATION:
                    if (r.HeaderData.Count >= 2)
                    {
                        short? scanType;
                        decimal? tocStandard;
                        if (!short.TryParse(r.HeaderData[0], out var c1))
                        {
                            scanType = null;
                        }
                        else
                        {
                            scanType = c1;
                        }
                        if (!decimal.TryParse(r.HeaderData[1], style, culture, out var c2))
                        {
                            tocStandard = null;
                        }
                        else
                        {
                            tocStandard = c2;
                        }

                        r.ProtocolModeId = scanType;
                        r.TocStandard = tocStandard;

                        // This matches accuracy verification, except that scan type 8 renames the
                        // protocol and the standard names the third vial; for example, 1500 gives
                        // "1.5 ppm TOC".
                        if (scanType == 8)
                        {
                            r.Name = "Low Level TOC Single Point Calibration";
                        }
                        if (r.Vials.Count >= 3)
                        {
                            PopulateTocStandardSampleName(r.TocStandard, r.Vials[2]);
                        }
                    }

                    return;
                case M500ImportFileType.MULTI_POINT_TOC_CALIBRATION:
                    // No header parsing happens here: the third vial is named from a fixed 1500
                    // standard, giving "1.5 ppm TOC".
                    if (r.Vials.Count >= 3)
                    {
                        var tocStandard = 1500;
                        PopulateTocStandardSampleName(tocStandard, r.Vials[2]);
                    }

                    return;
                case M500ImportFileType.SAMPLE_CONDUCTIVITY_AUTOZERO:
                    // The second header field is parsed as the reference conductivity instead of
                    // as a TOC standard.
                    if (r.HeaderData.Count >= 2)
                    {
                        short? scanType;
                        decimal? refCond;
                        if (!short.TryParse(r.HeaderData[0], out var c1))
                        {
                            scanType = null;
                        }
                        else
                        {
                            scanType = c1;
                        }
                        if (!decimal.TryParse(r.HeaderData[1], style, culture, out var c2))
                        {
                            refCond = null;
                        }
                        else
                        {
                            refCond = c2;
                        }

                        r.ProtocolModeId = scanType;
                        r.RefConductivity = refCond;

                        // Only scan type 25 renames the protocol and sets IsResistivity. It is
                        // true when the reference conductivity is 1 or more, and false when it is
                        // below 1 or null, because a lifted comparison with null yields false.
                        // Other scan types leave IsResistivity untouched.
                        if (scanType == 25)
                        {
                            r.Name = "UPW Sample Conductivity Autozero";
                            var autoZeroLimit = 1;
                            if(_version <= 104)
                                r.IsResistivity = refCond >= autoZeroLimit;
                            else r.IsResistivity = refCond >= autoZeroLimit;
                        }
                    }

                    return;
                case M500ImportFileType.TOC_LINEARITY:
                    // The three header fields are flags for rw, standard deviation and five
                    // standards, each read with ToBool and a false default.
                    if (r.HeaderData.Count >= 3)
                    {
                        var rwEnabled = r.HeaderData[0].ToBool(false);
                        var useStandardDeviation = r.HeaderData[1].ToBool(false);
                        var fiveStandards = r.HeaderData[2].ToBool(false);
                        var lastVial = r.Vials.LastOrDefault();
                        // The last vial moves to the front, followed by the first five or three
                        // vials. For example, with six vials and fiveStandards off, v1..v6 becomes
                        // v6, v1, v2, v3; v4 and v5 are dropped when Vials is replaced below.
                        var vials = r.Vials.Take(fiveStandards ? 5 : 3).ToList();
                        vials.Insert(0, lastVial);
                        if (!useStandardDeviation)
                        {
                            // Without the standard deviation flag, the moved last vial is fixed at
                            // 4 reps.
                            lastVial.Reps = 4;
                        }

                        // Index 6 is the seventh summary pair, "yInterceptOrSD" when SummaryData
                        // holds only the pairs added in FillData. Without rw, it and the two after
                        // it (LOD, LOQ) are removed, which needs at least nine pairs. With rw, the
                        // pair keeps its value but is rekeyed to rwSD or rwYIntercept, depending
                        // on the standard deviation flag.
                        if (!rwEnabled)
                        {
                            r.SummaryData.RemoveRange(6, 3);
                        }
                        else
                        {
                            var summaryEntry = r.SummaryData.ElementAt(6);
                            r.SummaryData.RemoveAt(6);
                            var key = useStandardDeviation ? "rwSD" : "rwYIntercept";
                            r.SummaryData.Insert(6, new KeyValuePair<string, string>(key, summaryEntry.Value));
                        }

                        // The reordered copy was materialized with ToList, so clearing Vials does
                        // not empty it before it is added back.
                        r.Vials.Clear();
                        r.Vials.AddRange(vials);
                    }

                    return;

                case M500ImportFileType.MULTI_POINT_CONDUCTIVITY_CALIBRATION:
                case M500ImportFileType.SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION:
                    // The conductivity cases set the algorithm, reference temperature and
                    // linearity coefficient on the vials, then name each vial from its
                    // conductivity standard; linearity files use LinearityStandard, and the others
                    // use CondStandard.
                    PopulateUserMethodCondAlgorithm(r);
                    PopulateCondSampleName(r.Vials, false);

                    break;
                case M500ImportFileType.CONDUCTIVITY_LINEARITY:
                    PopulateUserMethodCondAlgorithm(r);
                    PopulateCondSampleName(r.Vials, true);

                    break;
                case M500ImportFileType.SAMPLE_CONDUCTIVITY_VERIFICATION:
                case M500ImportFileType.CELL_CALIBRATION_VERIFICATION:
                    PopulateUserMethodCondAlgorithm(r);
                    // Every vial gets the algorithm fields, but the first vial keeps its sample
                    // name.
                    PopulateCondSampleName(r.Vials.Skip(1), false);

                    break;
                case M500ImportFileType.SDBS_SUITABILITY_WITH_CONDUCTIVITY:
                    // Here the first two vials are skipped for both the algorithm fields and the
                    // names.
                    PopulateUserMethodCondAlgorithm(r, 2);
                    PopulateCondSampleName(r.Vials.Skip(2), false);
                    break;
            }
        }

        /// <summary>
        /// Returns the summary header names for a file type, in the index order they are paired
        /// with RawSummaryValues; that order matters because FillData pairs by index and TOC
        /// linearity edits entry 6.
        /// </summary>
        private List<string> GetSummaryHeaders(M500ImportFileType fileType)
        {
            switch (fileType)
            {
                case M500ImportFileType.ACCURACY_PRECISION_VERIFICATION:
                    return new List<string>
                    {
                        "percentDiff", "percentDiffPassFail", "tocRSD", "tocRSDPassFail"
                    };
                case M500ImportFileType.SAMPLE_CONDUCTIVITY_VERIFICATION:
                    return new List<string>
                    {
                        "condDiff", "condDiffPassFail", "condRSD", "condRSDPassFail"
                    };
                case M500ImportFileType.CONDUCTIVITY_LINEARITY:
                    return new List<string>
                    {
                        "correlationCoeff", "sqCorrelationCoeff", "sqCorrelationCoeffPassFail", "regressionSlope",
                        "regressionSlopeYIntercept", "residualSumSquares"
                    };
                //return hardware qual report headers compiled in the hardware qual
                case M500ImportFileType.MULTI_POINT_CONDUCTIVITY_CALIBRATION:
                    return new List<string>
                    {
                        "condStd1RSD", "condStd1RSDLimit", "condStd1RSDPassFail", "condStd2RSD", "condStd2RSDLimit",
                        "condStd2RSDPassFail", "condStd3RSD", "condStd3RSDLimit", "condStd3RSDPassFail",
                        "cellConstDiff", "cellConstDiffLimit", "cellConstDiffPassFail", "regressionSlope", "rSquared",
                        "rSquaredLimit", "rSquaredPassFail", "oldSampleCellConst", "newSampleCellConst"
                    };
                case M500ImportFileType.MULTI_POINT_TOC_CALIBRATION:
                    return new List<string>
                    {
                        "Blank1ICRSD", "Blank1ICRSDLimit", "Blank1ICRSDPassFail", "Blank1TCRSD",
                        "Blank1TCondStd2RSDLimit", "Blank1TCRSDPassFail", "TOC1500RSD", "TOC1500RSDLimit", "TOC1500PassFail",
                        "TOC1000RSD", "TOC1000RSDLimit", "TOC1000RSDPassFail", "TOC500RSD", "TOC500RSDLimit",
                        "TOC500PassFail", "deltaICSlope", "deltaICSlopeLimit", "deltaICSlopePassFail",
                        "deltaTCSlope", "deltaTCSlopeLimit", "deltaTCSlopePassFail", "regressionSlope", "rSquared",
                        "rSquaredLimit", "rSquaredPassFail"
                    };
                case M500ImportFileType.ONLINE_TOC_LOD_LOQ:
                    return new List<string>
                    {
                        "LOD", "LOQ"
                    };
                case M500ImportFileType.RESISTANCE_VERIFICATION:
                    return new List<string>
                    {
                        "resistanceValue", "cellConstant", "theoreticalResponse", "measuredResponse", "resistanceError", "resistanceErrorPassFail"
                    };
                case M500ImportFileType.ROBUSTNESS:
                    return new List<string>
                    {
                        "relativeRecovery", "relativeRecoveryPassFail"
                    };
                case M500ImportFileType.CELL_CALIBRATION_VERIFICATION:
                    return new List<string>
                    {
                        "condDiff", "condDiffLimit", "condDiffPassFail", "condRSD", "condRSDPassFail"
                    };
                case M500ImportFileType.SAMPLE_CONDUCTIVITY_AUTOZERO:
                    return new List<string>
                    {
                        "newSampleCellOffset", "oldSampleCellOffset"
                    };
                case M500ImportFileType.SDBS_SUITABILITY_WITH_CONDUCTIVITY:
                    return new List<string>
                    {
                        "blankTOC", "blankTOCPassFail", "SDBSBlankCorrTOC", "SDBSBlankCorrTOCPassFail", "sampleTemp", "sampleTempPassFail",
                        "condDiff", "condDiffPassFail", "condRSD", "condRSDPassFail"
                    };
                case M500ImportFileType.SDBS_SUITABILITY:
                    return new List<string>
                    {
                        "blankTOC", "blankTOCPassFail", "SDBSBlankCorrTOC", "SDBSBlankCorrTOCPassFail"
                    };
                //return single point hardware qual report headers compiled in the hardware qual
                case M500ImportFileType.SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION:
                    return new List<string>
                    {
                        "condStd3RSD", "condStd3RSDLimit", "condStd3RSDPassFail",
                        "cellConstDiff", "cellConstDiffLimit", "cellConstDiffPassFail", "newSampleCellConst", "oldSampleCellConst"
                    };
                case M500ImportFileType.SPECIFICITY:
                    return new List<string>
                    {
                        "MethanolRecovery", "MethanolPassFail", "NicotinamideRecovery", "NicotinamideDPassFail", "KHPRecovery", "KHPPassFail"
                    };
                case M500ImportFileType.SINGLE_POINT_TOC_CALIBRATION:
                    return new List<string>
                    {
                        "Blank1ICRSD", "Blank1ICRSDLimit", "Blank1ICRSDPassFail", "Blank1TCRSD",
                        "Blank1TCondStd2RSDLimit", "Blank1TCRSDPassFail", "TOC1500RSD", "TOC1500RSDLimit",
                        "TOC1500PassFail", "deltaICSlope", "deltaICSlopeLimit", "deltaICSlopePassFail",
                        "deltaTCSlope", "deltaTCSlopeLimit", "deltaTCSlopePassFail", "rwTOC", "rwTOCLimit", "rwTOCPassFail"
                    };
                case M500ImportFileType.SYSTEM_SUITABILITY:
                    return new List<string>
                    {
                        "RWControl", "RWControlPassFail", "LimitResponse", "ResponseEfficiency", "ResponseEffPassFail"
                    };
                case M500ImportFileType.TC_IC_CONDUCTIVITY_AUTOZERO:
                    return new List<string>
                    {
                        "newTCCellOffset", "oldTCCellOffset", "newICCellOffset", "oldTICellOffset"
                    };
                case M500ImportFileType.TOC_AUTOZERO:
                    return new List<string>
                    {
                        "newTOCOffset", "oldTOCOffset"
                    };
                case M500ImportFileType.TOC_LINEARITY:
                    return new List<string>
                    {
                        "correlationCoeff", "sqCorrelationCoeff", "sqCorrelationCoeffPassFail", "regressionSlope",
                        "regressionYIntercept", "residualSumSquares", "yInterceptOrSD", "LOD", "LOQ"
                    };
                default:
                    return new List<string>();
            }
        }

        /// <summary>
        /// Formats a TOC standard held in ppb: values of 1000 or more are shown in ppm, with up to
        /// three decimals and trailing zeros dropped; for example, 250 gives "250 ppb TOC" and 1500
        /// gives "1.5 ppm TOC". A null standard leaves the vial's name unchanged.
        /// </summary>
        private void PopulateTocStandardSampleName(decimal? std, M500VialRecord vial)
        {
            if (std.HasValue)
            {
                var unit = "ppb";
                var value = std.Value;
                if (value >= 1000)
                {
                    unit = "ppm";
                    value /= 1000;
                }
                vial.SampleName = $"{value:0.###} {unit} TOC";
            }
        }

        /// <summary>
        /// Names each vial from its conductivity standard with up to three decimals; for example,
        /// 84 gives "84 µS/cm Cond". The caller's Skip decides which vials are named.
        /// </summary>
        private void PopulateCondSampleName(IEnumerable<M500VialRecord> vials, bool useLinearityStandard)
        {
            foreach (var vial in vials)
            {
                var condStandard = useLinearityStandard ? vial.LinearityStandard : vial.CondStandard;
                vial.SampleName = $"{condStandard:0.###} µS/cm Cond";
            }
        }

        /// <summary>
        /// With at least three TCondParams, entry 0 is an integer algorithm code mapped to the vial
        /// algorithm value, entry 1 is the linearity coefficient and entry 2 is the reference
        /// temperature. All three are parsed before any vial changes, then copied to every vial
        /// after the first skip ones. With fewer params, the vials stay as they are.
        /// </summary>
        private static void PopulateUserMethodCondAlgorithm(M500ProtocolRecord r, int skip = 0)
        {
            if (r.TCondParams.Count >= 3)
            {
                var condAlgorithm = (int)M500EnumMappings.ToVialCondAlgorithm((M500CondAlgorithm)ParseUtil.ToIntOrThrow(r.TCondParams[0]));
                var linearityCoefficient = ParseUtil.ToM500DecimalOrThrow(r.TCondParams[1]);
                var referenceTemp = ParseUtil.ToM500DecimalOrThrow(r.TCondParams[2]);
                foreach (var vial in r.Vials.Skip(skip))
                {
                    vial.CondAlgorithmId = condAlgorithm;
                    vial.ReferenceTemp = referenceTemp;
                    vial.LinearityCoefficient = linearityCoefficient;
                }
            }
        }

        /// <summary>
        /// Builds a CsvHelper class map from the parse templates and reads every row as T; ToList
        /// runs the lazy read before the readers are disposed.
        /// </summary>
        private List<T> GetRecords<T>(List<M500FileParseTemplate> parseTemplates, IEnumerable<string> rows)
        {
            using (var data = new StringReader(StringFormat.ConvertToString(rows)))
            using (var csv = new CsvReader(data, ImportUtilities.CreateCsvConfig(Delimiter)))
            {
                var map = new M500ParseMap(parseTemplates);
                csv.Context.RegisterClassMap(map);
                return csv.GetRecords<T>().ToList();
            }
        }
    }
}
