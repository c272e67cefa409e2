/*
 * Turns imported M9 protocol summary records into a ResultSummaryCollection and sets the pass,
 * applied and result type fields on the given ProtocolResult. ParseProtocolResults flattens each
 * record into one comma-separated line and loads all lines into a ResultSummaryInfo, a keyed list
 * that every handler reads by tag name. It then dispatches on the protocol type and on substrings
 * of the protocol name to one handler. Each handler builds ProtocolResultSummary rows from tag
 * values and writes its verdict back to the protocol. GetBooleanResult, GetValue and the ConvertTo
 * helpers turn raw tag text into localisation keys, and a missing tag becomes a fallback key
 * rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.M9;
using SelvaRa.Services.Import.Utilities;

namespace SelvaRa.Services.Import
{
    /// <summary>
    /// Holds no instance state: each call builds its own ResultSummaryInfo, and the only shared
    /// data is the constant keys below, so one instance can serve many imports as long as callers
    /// do not share a ProtocolResult.
    /// </summary>
    public class M9DBResultSummaryImportService
    {
        /// <summary>
        /// Same text as the default fallback of ConvertToPassFail and ConvertToChangedUnchanged;
        /// passing it explicitly only makes the fallback visible at the call site.
        /// </summary>
        private const string UndefinedValue = "SystemResult_Undefined";
        /// <summary>
        /// Fallback used only for the pharmacopoeia acceptance rows, where a missing or unreadable
        /// USP/EP/CP/IP tag shows as not enabled instead of undefined.
        /// </summary>
        private const string NotEnabled = "SystemResult_NotEnabled";
        /// <summary>
        /// Same text as GetValue's default fallback; GetLimitResult returns it when its tag is
        /// missing or holds an unrecognised word.
        /// </summary>
        private const string NotFound = "VerResultInfo_lblNotFound";

        #region Public Methods

        /// <summary>
        /// Mutates protocol (ResultType, IsPassed, IsApplied) as a side effect of the handler it
        /// picks, and never returns null. pharmaList is only forwarded to the suitability handler,
        /// which stores it as a calculation value.
        /// </summary>
        public ResultSummaryCollection ParseProtocolResults(List<IProtocolSummaryM9ImportRecord> resultSummaries,
            ProtocolResult protocol, string pharmaList = null)
        {
            // One line per imported record, in input order; the order matters because
            // ResultSummaryInfo.GetResult returns the first line with a matching tag.
            List<string> sysResults = new List<string>();

            // Throws if resultSummaries is null; an empty list skips the parse and leaves only the
            // user-criteria fallback below.
            foreach (IProtocolSummaryM9ImportRecord resultSummary in resultSummaries)
            {
                // All three values are converted with the same tag id, so a tag that needs special
                // conversion applies it to every column of that record.
                string resultValue1 = M9ImportUtilities.ConvertByProtocolResultTag(resultSummary.Value1, resultSummary.TagId);
                string resultValue2 = M9ImportUtilities.ConvertByProtocolResultTag(resultSummary.Value2, resultSummary.TagId);
                string resultValue3 = M9ImportUtilities.ConvertByProtocolResultTag(resultSummary.Value3, resultSummary.TagId);
                // Builds ",,TAG,v1,v2,v3": the two leading empty fields fill the ProtocolID and
                // CreationDate slots of ResultSummaryIndex so the tag lands at index 2 and Value1
                // at index 3. string.Concat treats null parts as empty, so the line always has six
                // fields.
                var result = string.Concat(",,", M9ImportUtilities.GetTagIdName(resultSummary.TagId), ",", resultValue1, ",", resultValue2, ",", resultValue3);
                sysResults.Add(result);
            }

            // A ProtocolTypeId outside the three named enum members falls to the default branch of
            // the switch below.
            ProtocolType protocolType = (ProtocolType)protocol.ProtocolTypeId;

            // Stays null when the verification or validation name matches no handler, or when the
            // default branch finds no user steps; the checks after the switch rely on that.
            ResultSummaryCollection collection = null;
            // Starts empty so the user-criteria fallback below still gets a valid object when
            // there were no records to parse.
            ResultSummaryInfo resultItems = new ResultSummaryInfo();
            // With records present the handlers run; with none, only the fallback after the switch
            // can build a result.
            if (sysResults?.Count > 0)
            {
                // Every line built above has six fields, so each one becomes an item whose Value
                // is Value1 and whose ExtraInfo holds Value2 and Value3.
                resultItems = PopulateVerificationResults(sysResults);

                // Calibration always produces a collection because GetCalibrationResult falls
                // through to point calibration; verification and validation can return null for an
                // unrecognised name.
                switch (protocolType)
                {
                    // Every calibration handler sets ResultType, but only some set IsPassed or
                    // IsApplied, so other protocol fields keep whatever values they had.
                    case ProtocolType.Calibration:
                        collection = GetCalibrationResult(protocol, resultItems);
                        break;
                    // pharmaList is forwarded here because only the suitability handler reads it.
                    case ProtocolType.Verification:
                        collection = GetVerificationResult(protocol, resultItems, pharmaList);
                        break;
                    // Validation names are matched by substring; see GetValidationResult for why
                    // its check order matters.
                    case ProtocolType.Validation:
                        collection = GetValidationResult(protocol, resultItems);
                        break;
                    default:
                        // Try creating custom user protocol result, and add it to our list if result exists.
                        if (protocol.HasInfluentAndEffluentSteps || protocol.HasUserCriteriaSteps)
                        {
                            // Influent/effluent steps alone also reach the user handler here,
                            // while the fallback below needs user criteria steps.
                            collection = GetUserProtocolResult(protocol, resultItems);
                        }
                        break;
                }
            }

            // If we still did not find any protocol results with our results, and the protocol has user criteria,
            // then add it anyway.
            if (collection == null && protocol.HasUserCriteriaSteps)
            {
                // Here resultItems holds the imported rows, or is empty when there were none.
                // HandleUserProtocolResults only reads it when the protocol has influent/effluent steps.
                collection = GetUserProtocolResult(protocol, resultItems);
            }

            // Callers always get a collection, empty when no handler matched and the protocol has
            // no user criteria.
            return collection ?? new ResultSummaryCollection();
        }

        #endregion

        #region Private Methods - Parse Results

        /// <summary>
        /// Feeds each line to AddResult in order; lines with fewer than four comma fields are
        /// dropped there without error.
        /// </summary>
        private ResultSummaryInfo PopulateVerificationResults(List<string> sysResults)
        {
            ResultSummaryInfo info = new ResultSummaryInfo();

            // An empty list gives an empty ResultSummaryInfo, after which every GetValue returns
            // its fallback and every GetBooleanResult returns null.
            for (int i = 0; i < sysResults.Count; i++)
            {
                string line = sysResults[i];

                info.AddResult(line);
            }

            return info;
        }

        #region Get Protocol Results by Type

        /// <summary>
        /// The first matching substring wins, so a name containing both "TC / IC" and "Conductivity
        /// Autozero" goes to the TC/IC handler. Any name that matches none is treated as a single
        /// or multi point calibration.
        /// </summary>
        private ResultSummaryCollection GetCalibrationResult(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            string protocolName = protocol.Name;
            ResultSummaryCollection resultCollection = null;
            // Contains is ordinal and case-sensitive, so "conductivity calibration" in lower case
            // would fall through to HandlePointCalResults.
            if (protocolName.Contains("Conductivity Calibration"))
            {
                resultCollection = HandleConductivityCalResults(protocol, resultItems);
            }
            else if (protocolName.Contains("TOC Autozero"))
            {
                resultCollection = HandleTocAutozeroResults(protocol, resultItems);
            }
            else if (protocolName.Contains("TC / IC"))
            {
                // Checked before "Conductivity Autozero" so TC/IC cell conductivity autozero names
                // reach their own handler.
                resultCollection = HandleTcIcCellCondAutozeroResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Conductivity Autozero"))
            {
                resultCollection = HandleConductivityAutozeroResults(protocol, resultItems);
            }
            else
            {
                // Catch-all: HandlePointCalResults then splits on "Multi", "Turbo" and "Custom"
                // inside the name.
                resultCollection = HandlePointCalResults(protocol, resultItems);
            }

            return resultCollection;
        }

        /// <summary>
        /// Check order matters: "Resistance" is tested before "Conductivity", so a name with both
        /// words is read as a resistance verification. A name matching nothing returns null and
        /// leaves protocol untouched.
        /// </summary>
        private ResultSummaryCollection GetVerificationResult(ProtocolResult protocol, ResultSummaryInfo resultItems, string pharmaList)
        {
            string protocolName = protocol.Name;
            ResultSummaryCollection resultCollection = null;
            // "Accuracy" is checked first, so an accuracy protocol whose name also says "Single
            // Point" or "Conductivity" still goes to the accuracy handler.
            if (protocolName.Contains("Accuracy"))
            {
                resultCollection = HandleAccuracyVerResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Suitability"))
            {
                resultCollection = HandleSuitabilityVerResults(protocol, resultItems, pharmaList);
            }
            else if (protocolName.Contains("Single Point"))
            {
                resultCollection = HandleSinglePointVerResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Autoreagent"))
            {
                resultCollection = HandleAutoreagentVerResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Resistance"))
            {
                // Resistance verification reads only RESISTANCE tags; the conductivity handler
                // below also reads them to detect a meter error.
                resultCollection = HandleResistanceVerResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Conductivity"))
            {
                resultCollection = HandleConductivityVerResults(protocol, resultItems);
            }

            // Null when no keyword matched; ParseProtocolResults then tries the user-criteria
            // fallback.
            return resultCollection;
        }

        /// <summary>
        /// Returns null for unrecognised names, which ParseProtocolResults treats the same as no
        /// result.
        /// </summary>
        private ResultSummaryCollection GetValidationResult(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            string protocolName = protocol.Name;
            ResultSummaryCollection resultCollection = null;
            // Substring tests run in this order and the first hit wins.
            if (protocolName.Contains("Robustness"))
            {
                resultCollection = HandleRobustnessResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Specificity"))
            {
                resultCollection = HandleSpecificityResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Conductivity Linearity"))
            {
                // Must stay ahead of the plain "Linearity" test, since every "Conductivity
                // Linearity" name also contains "Linearity" and would otherwise get the TOC
                // linearity handler.
                resultCollection = HandleCondLinearityResults(protocol, resultItems);
            }
            else if (protocolName.Contains("Linearity"))
            {
                resultCollection = HandleLinearityResults(protocol, resultItems);
            }
            else if (protocolName.Contains("ICR"))
            {
                resultCollection = HandleIcrResults(protocol, resultItems);
            }
            else if (protocolName.Contains("SDBS"))
            {
                resultCollection = HandleSdbsResults(protocol, resultItems);
            }

            // Null unless one of the six keywords matched.
            return resultCollection;
        }

        /// <summary>
        /// Thin wrapper so the switch and the fallback in ParseProtocolResults share one entry
        /// point into HandleUserProtocolResults.
        /// </summary>
        private ResultSummaryCollection GetUserProtocolResult(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            return HandleUserProtocolResults(protocol, resultItems);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Multi point names add one R-squared summary row; single point names add no rows and only
        /// set IsPassed and IsApplied, so the returned collection is empty for them.
        /// </summary>
        private ResultSummaryCollection HandlePointCalResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            string protocolName = protocol.Name;
            ResultSummaryCollection collection = new ResultSummaryCollection();
            // Set before any tag is read, so ResultType is Calibration even when every tag is
            // missing.
            protocol.ResultType = (int)M9SystemProtocolResultType.Calibration;
            bool? isPassed,
                isApplied;
            // "Multi" is tested before "Turbo", so "Turbo Multi Point" names go into the multi
            // branch and pick the TURBO MULTI tags in its first sub-branch.
            if (protocolName.Contains("Multi"))
            {
                if (protocolName.Contains("Turbo"))
                {
                    // GetValueOrDefault turns a missing or unrecognised PASSED tag into false, so
                    // a calibration with no pass tag is recorded as failed, not undefined.
                    isPassed = GetBooleanResult(resultItems, "TURBO MULTI POINT CAL PASSED").GetValueOrDefault();
                    // Kept nullable so IsApplied stays null when the APPLIED tag is missing or
                    // unreadable, unlike IsPassed.
                    isApplied = GetBooleanResult(resultItems, "TURBO MULTI POINT CAL APPLIED");

                    // A RESULT tag holding "passed", "true" and the like becomes true; "failed",
                    // "false" or a missing tag becomes false before it reaches ConvertToPassFail.
                    bool? rSquared = GetBooleanResult(resultItems, "TURBO MULTI POINT R-SQUARED RESULT").GetValueOrDefault();
                    string calcRsq = GetValue(resultItems, "TURBO MULTI POINT R-SQUARED");

                    // The second argument and the calculation key are the same text, linking the
                    // R-squared calculation row to this summary's calculation heading.
                    ProtocolResultSummary summary = new ProtocolResultSummary
                        ("SystemResult_TurboMultipointCalibration", "SystemResult_calcRsquared", M9CalculationType.Rsquared);

                    // calcRsq is the raw Value1 text of the tag, or the not-found key when the tag
                    // is missing; it is not parsed as a number.
                    summary.AddCalculation("SystemResult_calcRsquared", calcRsq);
                    summary.AddOverallResult("SystemResult_calcRsquaredTurboMPCalPassValueCheck",
                        ConvertToPassFail(rSquared, UndefinedValue));

                    collection.Add(summary);
                }
                else if (protocolName.Contains("Custom"))
                {
                    isPassed = GetBooleanResult(resultItems, "CUSTOM MULTI POINT CAL PASSED").GetValueOrDefault();
                    isApplied = GetBooleanResult(resultItems, "CUSTOM MULTI POINT CAL APPLIED");

                    bool? rSquared = GetBooleanResult(resultItems, "CUSTOM MULTI POINT R-SQUARED RESULT").GetValueOrDefault();
                    string calcRsq = GetValue(resultItems, "CUSTOM MULTI POINT R-SQUARED");

                    ProtocolResultSummary summary = new ProtocolResultSummary
                        ("SystemResult_CustomMultipointCalibration", "SystemResult_calcRsquared",
                            M9CalculationType.Rsquared);

                    summary.AddCalculation("SystemResult_calcRsquared", calcRsq);
                    summary.AddOverallResult("SystemResult_calcRsquaredPassValueCheck",
                        ConvertToPassFail(rSquared.GetValueOrDefault()));

                    collection.Add(summary);
                }
                else
                {
                    isPassed = GetBooleanResult(resultItems, "MULTI POINT CAL PASSED").GetValueOrDefault();
                    isApplied = GetBooleanResult(resultItems, "MULTI POINT CAL APPLIED");

                    bool? rSquared = GetBooleanResult(resultItems, "MULTI POINT R-SQUARED RESULT").GetValueOrDefault();
                    string calcRsq = GetValue(resultItems, "MULTI POINT R-SQUARED");

                    ProtocolResultSummary summary = new ProtocolResultSummary
                        ("SystemResult_MultipointCalibration", "SystemResult_calcRsquared", M9CalculationType.Rsquared);

                    summary.AddCalculation("SystemResult_calcRsquared", calcRsq);
                    summary.AddOverallResult("SystemResult_calcRsquaredPassValueCheck",
                        ConvertToPassFail(rSquared.GetValueOrDefault()));

                    collection.Add(summary);
                }
            }
            else if (protocolName.Contains("Turbo"))
            {
                // Turbo single point shares the flow of the plain single point branch and differs
                // only in the tag prefix.
                isPassed = GetBooleanResult(resultItems, "TURBO SINGLE POINT CAL PASSED").GetValueOrDefault();
                isApplied = GetBooleanResult(resultItems, "TURBO SINGLE POINT CAL APPLIED");
            }
            else
            {
                // Reached for every calibration name that matched no other keyword, including
                // names that are not single point at all; such names read SINGLE POINT tags and
                // will usually get false and null.
                isPassed = GetBooleanResult(resultItems, "SINGLE POINT CAL PASSED").GetValueOrDefault();
                isApplied = GetBooleanResult(resultItems, "SINGLE POINT CAL APPLIED");
            }

            // isPassed already had its default applied in every branch, so this is false whenever
            // the PASSED tag was missing.
            protocol.IsPassed = isPassed.GetValueOrDefault();
            // Copied as nullable, so a missing APPLIED tag clears any earlier IsApplied value to
            // null.
            protocol.IsApplied = isApplied;

            return collection;
        }

        /// <summary>
        /// Builds one summary row for the sample cell. The pass verdict needs both the RSD and DIFF
        /// result tags to read as passed.
        /// </summary>
        private ResultSummaryCollection HandleConductivityCalResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            // ResultType is set before reading tags so even an empty import marks the protocol as
            // a conductivity calibration.
            protocol.ResultType = (int)M9SystemProtocolResultType.ConductivityCal;

            // Joined into the summary key, giving "SystemResult_SampleConductivityCalibration".
            var cellTitle = "SampleConductivity";

            // Empty calculation heading and no calculation type, so this row lists plain values
            // only.
            ProtocolResultSummary sampleCond = new ProtocolResultSummary("SystemResult_" + cellTitle + "Calibration", string.Empty, M9CalculationType.None);
            sampleCond.AddCalculation("SystemResult_calcAverageMeasuredConductivity", GetValue(resultItems, "SAMPLE CELL COND MEASURED"));
            sampleCond.AddCalculation("SystemResult_calcAverageAdjustedConductivity", GetValue(resultItems, "SAMPLE CELL COND ADJUSTED"));

            // The OFFSET tags are read first; the CONSTANT tags are read instead when the offset
            // value equals "Not Found" in any case. Either way the row keys still say
            // "CellConstant".
            string oldValue = GetValue(resultItems, "SAMPLE CELL COND OLD OFFSET");
            // Case-insensitive exact match on the whole value, so "not found" qualifies but "Not
            // Found " with a trailing space does not, because GetValue does not trim.
            if (oldValue.Equals("Not Found", StringComparison.OrdinalIgnoreCase))
            {
                oldValue = GetValue(resultItems, "SAMPLE CELL COND OLD CONSTANT");
            }

            string newValue = GetValue(resultItems, "SAMPLE CELL COND NEW OFFSET");
            if (newValue.Equals("Not Found", StringComparison.OrdinalIgnoreCase))
            {
                newValue = GetValue(resultItems, "SAMPLE CELL COND NEW CONSTANT");
            }

            sampleCond.AddCalculation("SystemResult_calcOldSampleCellConstant", oldValue);
            sampleCond.AddCalculation("SystemResult_calcNewSampleCellConstant", newValue);

            // The RSD and DIFF calculation rows are added only when their value is not "Not
            // Found", so the row count depends on which tags the record carries.
            var rsd = GetValue(resultItems, "SAMPLE CELL CALIBRATION RSD");
            if (!rsd.Equals("Not Found", StringComparison.OrdinalIgnoreCase))
            {
                sampleCond.AddCalculation("SystemResult_ConductivityRSD", rsd);
            }

            // Null means the tag was missing or held an unrecognised word, and then no RSD
            // pass/fail row is added at all rather than an undefined one.
            bool? rsdResult = GetBooleanResult(resultItems, "SAMPLE CELL CALIBRATION RSD RESULT");
            if (rsdResult != null)
            {
                sampleCond.AddOverallResult("SystemResult_ConductivityRSDPF",
                    ConvertToPassFail(rsdResult));
            }

            var diff = GetValue(resultItems, "SAMPLE CELL CALIBRATION DIFF");
            if (!diff.Equals("Not Found", StringComparison.OrdinalIgnoreCase))
            {
                sampleCond.AddCalculation("SystemResult_ConductivityDiff", diff);
            }

            bool? diffResult = GetBooleanResult(resultItems, "SAMPLE CELL CALIBRATION DIFF RESULT");
            if (diffResult != null)
            {
                sampleCond.AddOverallResult("SystemResult_ConductivityDiffPF",
                    ConvertToPassFail(diffResult));
            }

            // Both keys go to one GetBooleanResult call, giving an AND with null for any missing
            // key. Example: RSD "Passed" and DIFF "Failed" gives false; RSD "Passed" and DIFF
            // missing gives null, which GetValueOrDefault turns into false.
            bool isPassed = GetBooleanResult(resultItems,
                "SAMPLE CELL CALIBRATION RSD RESULT",
                "SAMPLE CELL CALIBRATION DIFF RESULT").GetValueOrDefault();

            resultCollection.Add(sampleCond);

            protocol.IsPassed = isPassed;
            // Nullable copy, so IsApplied is null when SAMPLE CELL COND APPLIED is absent.
            protocol.IsApplied = GetBooleanResult(resultItems, "SAMPLE CELL COND APPLIED");

            return resultCollection;
        }

        /// <summary>
        /// Produces a single autozero row from three flag tags and does not set IsPassed or
        /// IsApplied.
        /// </summary>
        private ResultSummaryCollection HandleTocAutozeroResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            // Case-insensitive prefix check here, unlike the TC/IC handler which uses a
            // case-sensitive StartsWith.
            string turbo = protocol.Name.StartsWith("Turbo", StringComparison.OrdinalIgnoreCase)
                ? "TURBO " : "";

            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.TocAutoZero;

            // Each flag is true only when its tag's Value1 equals the exact word with this casing;
            // a missing tag gives the not-found key and so false.
            bool isChanged = GetValue(resultItems, turbo + "TOC AUTOZERO CHANGED") == "Changed";
            bool isUnchanged = GetValue(resultItems, turbo + "TOC AUTOZERO UNCHANGED") == "Unchanged";
            bool isUnstable = GetValue(resultItems, turbo + "TOC AUTOZERO UNSTABLE") == "Unstable";

            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_TocAutozero", string.Empty, M9CalculationType.None);
            // Unstable wins over unchanged, which wins over changed; with no flag set the row
            // shows undefined.
            summary.AddOverallResult("SystemResult_ZeroResult", ConvertToChangedUnchangedUnstable(isChanged, isUnchanged, isUnstable, UndefinedValue));
            resultCollection.Add(summary);

            return resultCollection;
        }

        /// <summary>
        /// Records old and new offsets and sets IsPassed only; IsApplied is left as it was.
        /// </summary>
        private ResultSummaryCollection HandleConductivityAutozeroResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.ConductivityAutozero;

            // A missing or unreadable PASSED tag counts as failed.
            bool result = GetBooleanResult(resultItems, "SAMPLE COND AUTOZERO PASSED").GetValueOrDefault();
            string newOffset = GetValue(resultItems, "SAMPLE COND AUTOZERO NEW OFFSET");
            string oldOffset = GetValue(resultItems, "SAMPLE COND AUTOZERO OLD OFFSET");

            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_SampleConductivityAutozero", string.Empty, M9CalculationType.None);
            summary.AddCalculation("SystemResult_calcOldOffset", oldOffset);
            summary.AddCalculation("SystemResult_calcNewOffset", newOffset);
            resultCollection.Add(summary);

            // No overall result row is added, so this verdict appears only on the protocol, not in
            // the summary.
            protocol.IsPassed = result;

            return resultCollection;
        }

        /// <summary>
        /// TC and IC offsets share one summary row, each followed by its own changed/unchanged
        /// verdict.
        /// </summary>
        private ResultSummaryCollection HandleTcIcCellCondAutozeroResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.TcIcConductivityAutoZero;
            // Case-sensitive: a name starting with "turbo" in lower case reads the non-turbo tags.
            string turbo = protocol.Name.StartsWith("Turbo") ? "TURBO " : string.Empty;

            // Gives e.g. "TURBO TC/IC CELL COND AUTOZERO PASSED" for turbo names; missing counts
            // as failed.
            bool result = GetBooleanResult(resultItems, turbo + "TC/IC CELL COND AUTOZERO PASSED").GetValueOrDefault();
            // GetBooleanResult maps "changed" to true and "unchanged" to false, and
            // ConvertToChangedUnchanged maps them back to keys; anything else becomes undefined.
            bool? tcChanged = GetBooleanResult(resultItems, turbo + "TC/IC CELL COND AUTOZERO TC CHANGED");
            string tcNewOffset = GetValue(resultItems, turbo + "TC/IC CELL COND AUTOZERO TC NEW OFFSET");
            string tcOldOffset = GetValue(resultItems, turbo + "TC/IC CELL COND AUTOZERO TC OLD OFFSET");
            bool? icChanged = GetBooleanResult(resultItems, turbo + "TC/IC CELL COND AUTOZERO IC CHANGED");
            string icNewOffset = GetValue(resultItems, turbo + "TC/IC CELL COND AUTOZERO IC NEW OFFSET");
            string icOldOffset = GetValue(resultItems, turbo + "TC/IC CELL COND AUTOZERO IC OLD OFFSET");

            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_TcIcCondAutozero", string.Empty, M9CalculationType.None);

            summary.AddCalculation("SystemResult_calcOldTcOffset", tcOldOffset);
            summary.AddCalculation("SystemResult_calcNewTcOffset", tcNewOffset);
            // The TC verdict is added right after the TC offsets, so the row keeps TC entries
            // grouped before IC entries.
            summary.AddOverallResult("SystemResult_TcZeroResult", ConvertToChangedUnchanged(tcChanged, UndefinedValue));

            summary.AddCalculation("SystemResult_calcOldIcOffset", icOldOffset);
            summary.AddCalculation("SystemResult_calcNewIcOffset", icNewOffset);
            summary.AddOverallResult("SystemResult_IcZeroResult", ConvertToChangedUnchanged(icChanged, UndefinedValue));
            resultCollection.Add(summary);

            // Only the PASSED tag decides the verdict; the changed flags are for display.
            protocol.IsPassed = result;

            return resultCollection;
        }

        /// <summary>
        /// Builds up to three rows: the conductivity verification, the pharmacopoeia acceptance row
        /// and, when a meter error tag exists, a meter error row. A failed meter check forces
        /// IsPassed to false. Needs at least two vial results or ElementAt throws.
        /// </summary>
        private ResultSummaryCollection HandleConductivityVerResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.SampleConductivityVerification;

            // Passing null as the fallback turns GetValue into a presence test: the flag is true
            // when the tag exists at all, whatever its value.
            bool resistanceMeterError = GetValue(resultItems, "RESISTANCE VER MEASURE ERROR RESULT", null) != null;
            // A resistance error implies a conductivity meter error, so both flags are true when
            // the RESISTANCE tag is present.
            bool condMeterError = resistanceMeterError || GetValue(resultItems, "SAMPLE CELL COND VER METER ERROR RESULT", null) != null;

            // ElementAt(1) throws when VialResults has fewer than two entries, even in the meter
            // error branch, which never uses vial.
            VialResult vial = protocol.VialResults.ElementAt(1); // dilution vial (second across all results)
            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_SampleConductivityVerification", "SystemResult_ConductivityPercentDifference", M9CalculationType.Accuracy);

            // Missing or unreadable PASSED counts as failed.
            bool isPassed = GetBooleanResult(resultItems, "SAMPLE CELL COND VER PASSED").GetValueOrDefault();
            // Without a meter error the row shows temperature compensation, min/max conductivity
            // and a limit read from the record; with one it shows only the percent difference and
            // RSD.
            if (!condMeterError)
            {
                VialCondAlgorithm VialCondAlgorithm = vial.CondAlgorithmEnum;
                string tempComp = VialCondAlgorithm.ToString();

                summary.AddCalculation("SystemResult_TempCompensation", tempComp);
                if (VialCondAlgorithm == VialCondAlgorithm.Linear)
                {
                    // Reads .Value, so a linear algorithm with a null coefficient throws. The
                    // stored coefficient is a fraction: 0.021 becomes 2.1 and is shown as "2.10
                    // %".
                    var linCoef = (double)vial.CondLinearCoefficient.Value * 100;
                    // N2 formatting uses the current culture, so the decimal and group separators
                    // follow the machine's settings.
                    string linCoefFormatted = string.Format("{0:N2} %", linCoef);
                    summary.AddCalculation("SystemResult_LinearCoefficient", linCoefFormatted);
                }

                summary.AddCalculation("SystemResult_calcConductivityPercentDifference", GetValue(resultItems, "SAMPLE CELL COND VER PERCENT DIFF"));
                summary.AddCalculation("SystemResult_SampleCondVerMinCond", GetValue(resultItems, "SAMPLE CELL COND VER MIN COND"));
                summary.AddCalculation("SystemResult_SampleCondVerMaxCond", GetValue(resultItems, "SAMPLE CELL COND VER MAX COND"));
                summary.AddCalculation("SystemResult_calcTemperatureConductivityRSD", GetValue(resultItems, "SAMPLE CELL COND VER TEMP COND RSD"));

                // Stays the not-found key when the tag is missing, and that text then becomes the
                // argument of the overall result key.
                var maxAllowedPctDiff = GetValue(resultItems, "SAMPLE CELL COND VER MAX PCT DIFF");
                // Key and argument travel in one comma-separated string, e.g. a value of "5" gives
                // "SystemResult_ConductivityPDiffWithinXand3,5".
                var overallResultEnum = "SystemResult_ConductivityPDiffWithinXand3," + maxAllowedPctDiff;

                summary.AddOverallResult(overallResultEnum,
                    ConvertToPassFail(isPassed));
            }
            else
            {
                // Min/max conductivity and the limit argument are left out in the meter error
                // case; the meter error row added below carries the detail.
                summary.AddCalculation("SystemResult_calcConductivityPercentDifference", GetValue(resultItems, "SAMPLE CELL COND VER PERCENT DIFF"));
                summary.AddCalculation("SystemResult_calcTemperatureConductivityRSD", GetValue(resultItems, "SAMPLE CELL COND VER TEMP COND RSD"));

                summary.AddOverallResult("SystemResult_ConductivityPercentDifferenceWithing2And3",
                    ConvertToPassFail(isPassed));
            }

            resultCollection.Add(summary);

            // Set now and possibly overridden by the meter error check further down.
            protocol.IsPassed = isPassed;

            // do not remove this
            // pharmacopia measurements for conductivity verification protocols
            // this object is what writes the results to the pharma lists
            summary = new ProtocolResultSummary("SystemResult_PharmacopoeiaAcceptance", "SystemResult_AcceptanceCriteria", M9CalculationType.SCPharma);

            // Each pharmacopoeia flag is read separately and a missing one shows as not enabled,
            // so a record can pass one list and leave the others blank.
            bool? isUSPPassed = GetBooleanResult(resultItems, "SAMPLE CELL COND VER USP PASS");
            // ConvertToPassFail keeps null apart from false here, so a disabled list is never
            // shown as failed.
            summary.AddCalculation("SystemResult_calcUSPAcceptance", ConvertToPassFail(isUSPPassed, NotEnabled));

            bool? isEPPassed = GetBooleanResult(resultItems, "SAMPLE CELL COND VER EP PASS");
            summary.AddCalculation("SystemResult_calcEPAcceptance", ConvertToPassFail(isEPPassed, NotEnabled));

            bool? isCPPassed = GetBooleanResult(resultItems, "SAMPLE CELL COND VER CP PASS");
            summary.AddCalculation("SystemResult_calcCPAcceptance", ConvertToPassFail(isCPPassed, NotEnabled));

            bool? isIPPassed = GetBooleanResult(resultItems, "SAMPLE CELL COND VER IP PASS");
            summary.AddCalculation("SystemResult_calcIPAcceptance", ConvertToPassFail(isIPPassed, NotEnabled));

            resultCollection.Add(summary);

            // Same condition as the branch choice above, so the meter row appears exactly when the
            // short conductivity row was built.
            if (condMeterError)
            {
                // Resistance tags are preferred when both kinds are present, because
                // condMeterError is true whenever resistanceMeterError is.
                var prefix = resistanceMeterError ? "RESISTANCE " : "SAMPLE CELL COND ";
                // Resistance tags use "MEASURE ERROR" and sample cell tags use "METER ERROR", so
                // the tag names differ by both prefix and this word.
                var meterType = resistanceMeterError ? "MEASURE" : "METER";

                summary = new ProtocolResultSummary("SystemResult_ConductivityMeter", "SystemResult_MeterError", M9CalculationType.SCMeter);

                summary.AddCalculation("SystemResult_calcCellSlope", GetValue(resultItems, prefix + "VER CELL SLOPE"));
                summary.AddCalculation("SystemResult_calcTheoreticalResponse", GetValue(resultItems, prefix + "VER THEORETICAL RESPONSE"));
                summary.AddCalculation("SystemResult_calcMeasuredResponse", GetValue(resultItems, prefix + "VER MEASURED RESPONSE"));

                summary.AddCalculation("SystemResult_calcMeterError", GetValue(resultItems, prefix + "VER " + meterType + " ERROR"));
                // The pass flag is read with the same prefix. In the resistance case that becomes
                // "RESISTANCE VER MEASURE ERROR RESULT", the tag tested at the top.
                isPassed = GetBooleanResult(resultItems, prefix + "VER " + meterType + " ERROR RESULT").GetValueOrDefault();
                summary.AddOverallResult("SystemResult_MeterErrorWithin1tenth", ConvertToPassFail(isPassed, UndefinedValue));
                resultCollection.Add(summary);

                // The meter check can only lower the verdict: a passing meter keeps the earlier
                // IsPassed and a failing one sets false.
                protocol.IsPassed = isPassed ? protocol.IsPassed : false;
            }

            return resultCollection;
        }

        /// <summary>
        /// One meter error row; the verdict comes only from the MEASURE ERROR RESULT tag, with
        /// missing counting as failed.
        /// </summary>
        private ResultSummaryCollection HandleResistanceVerResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.ResistanceVerification;

            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_ConductivityMeter", "SystemResult_MeterError", M9CalculationType.SCMeter);

            summary.AddCalculation("SystemResult_calcCellSlope", GetValue(resultItems, "RESISTANCE VER CELL SLOPE"));
            summary.AddCalculation("SystemResult_calcTheoreticalResponse", GetValue(resultItems, "RESISTANCE VER THEORETICAL RESPONSE"));
            summary.AddCalculation("SystemResult_calcMeasuredResponse", GetValue(resultItems, "RESISTANCE VER MEASURED RESPONSE"));
            summary.AddCalculation("SystemResult_calcMeterError", GetValue(resultItems, "RESISTANCE VER MEASURE ERROR"));

            // Same tag the conductivity handler uses to detect a resistance meter error.
            bool isPassed = GetBooleanResult(resultItems, "RESISTANCE VER MEASURE ERROR RESULT").GetValueOrDefault();

            summary.AddOverallResult("SystemResult_MeterErrorWithin1tenth", ConvertToPassFail(isPassed, UndefinedValue));
            resultCollection.Add(summary);

            // IsApplied is not touched by this handler.
            protocol.IsPassed = isPassed;

            return resultCollection;
        }

        /// <summary>
        /// Reads flow rates and percent differences for the 10 and 25 ppm standards. The protocol
        /// passes only if both concentrations pass.
        /// </summary>
        private ResultSummaryCollection HandleAutoreagentVerResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.AutoreagentVerification;

            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_AutoreagentVerification", "SystemResult_AcceptableTOCRange", M9CalculationType.SystemSuitability);
            summary.AddCalculation("SystemResult_calc10ppmTOCOxidizerFlowRate", GetValue(resultItems, "AUTOREAGENT VER 10 OXID RATE"));
            summary.AddCalculation("SystemResult_calc25ppmTOCOxidizerFlowRate", GetValue(resultItems, "AUTOREAGENT VER 25 OXID RATE"));

            // Null fallback so a missing percent difference can be told apart and its row left
            // out, instead of showing the not-found key.
            string tenPPM = GetValue(resultItems, "AUTOREAGENT VER 10 TOC PERCENT DIFF", null);
            string twentyFivePPM = GetValue(resultItems, "AUTOREAGENT VER 25 TOC PERCENT DIFF", null);

            // Also skips a tag that exists with an empty value.
            if (!string.IsNullOrEmpty(tenPPM))
            {
                summary.AddCalculation("SystemResult_calc10ppmTocPercentDiff", tenPPM);
            }

            if (!string.IsNullOrEmpty(twentyFivePPM))
            {
                summary.AddCalculation("SystemResult_calc25ppmTocPercentDiff", twentyFivePPM);
            }

            // Forcing this criteria because M9 doesn't give us this expectation and it's always the same.
            bool tenPpmPass = GetBooleanResult(resultItems, "AUTOREAGENT VER 10 PASSED").GetValueOrDefault();
            bool twentyfivePpmPass = GetBooleanResult(resultItems, "AUTOREAGENT VER 25 PASSED").GetValueOrDefault();
            // Missing tags count as failed, so an import lacking either PASSED tag marks the
            // protocol as failed.
            bool isPassed = tenPpmPass && twentyfivePpmPass;

            // Each row takes its own concentration's verdict, and the protocol takes the combined
            // one. There must be at least two vial results for the sample names at
            // indexes 0 and 1. The limit of 5 and the ppm labels are fixed here rather than read
            // from the record.
            summary.AddOverallResult(
                "SystemResult_XPercentDifferenceWithinYPercent," +
                    protocol.VialResults.ElementAt(0).SampleName + "," + 5 + ",10 ppm",
                ConvertToPassFail(tenPpmPass, UndefinedValue));
            summary.AddOverallResult(
                "SystemResult_XPercentDifferenceWithinYPercent," +
                    protocol.VialResults.ElementAt(1).SampleName + "," + 5 + ",25 ppm",
                ConvertToPassFail(twentyfivePpmPass, UndefinedValue));

            resultCollection.Add(summary);

            protocol.IsPassed = isPassed;

            return resultCollection;
        }

        /// <summary>
        /// Turbo and non-turbo single point verifications differ in result type, tag prefix,
        /// summary key and the limits written into the overall keys; both need the IC and TOC tags
        /// to pass.
        /// </summary>
        private ResultSummaryCollection HandleSinglePointVerResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            // Substring test anywhere in the name, so "Turbo" need not be at the start.
            bool isTurbo = protocol.Name.Contains("Turbo");
            string prefix = isTurbo ? "TURBO " : "";
            M9SystemProtocolResultType resultType = isTurbo ? M9SystemProtocolResultType.TurboSinglePointVerification : M9SystemProtocolResultType.SinglePointVerification;

            protocol.ResultType = (int)resultType;

            // Missing or unreadable IC/TOC PASSED tags count as failed.
            bool isICSinglePoint = GetBooleanResult(resultItems, prefix + "SINGLE VER IC PASSED").GetValueOrDefault();
            bool isTOCSinglePoint = GetBooleanResult(resultItems, prefix + "SINGLE VER TOC PASSED").GetValueOrDefault();
            // IC and TOC must both pass; one missing tag is enough to fail the protocol.
            bool isSinglePointVerificationPassed = isICSinglePoint && isTOCSinglePoint;

            ResultSummaryCollection resultCollection = new ResultSummaryCollection();

            // Turbo single point quirk. The PDF strangely says: X % DIFFERENCE WITHIN Y, AND RSD <= Z.
            // It should be OVERALL RESULT. But because PDF is borked for Turbo, we do the same.
            ProtocolResultSummary summary;

            // Turbo rows use fixed limits 15 and 5 for both TOC and IC, whatever the concentration
            // in the name.
            if (isTurbo)
            {
                summary = new ProtocolResultSummary("SystemResult_4ppmTurboSinglePointVerification", "SystemResult_PercentDifference", M9CalculationType.Accuracy);

                // Key format is name, then TOC or IC label, then the Y and Z values, all
                // comma-separated in one string.
                summary.AddOverallResult(
                    "SystemResult_XPercentDifferenceWithinYAndRSDLeqZ," + "SystemResult_TOC," + 15 + "," + 5,
                    ConvertToPassFail(isTOCSinglePoint, UndefinedValue));
                summary.AddOverallResult(
                    "SystemResult_XPercentDifferenceWithinYAndRSDLeqZ," + "SystemResult_IC," + 15 + "," + 5,
                    ConvertToPassFail(isICSinglePoint, UndefinedValue));
            }
            else
            {
                string resultName = protocol.Name;

                // Exact, case-sensitive match on the whole name; any other name is passed through
                // unchanged as the summary key.
                switch(resultName)
                {
                    case "500 ppb Single Point Verification":
                        resultName = "SystemResult_500ppbSinglePointVerification";
                        break;
                    case "1 ppm Single Point Verification":
                        resultName = "SystemResult_1ppmSinglePointVerification";
                        break;
                    case "2 ppm Single Point Verification":
                        resultName = "SystemResult_2ppmSinglePointVerification";
                        break;
                    case "5 ppm Single Point Verification":
                        resultName = "SystemResult_5ppmSinglePointVerification";
                        break;
                    case "10 ppm Single Point Verification":
                        resultName = "SystemResult_10ppmSinglePointVerification";
                        break;
                    case "25 ppm Single Point Verification":
                        resultName = "SystemResult_25ppmSinglePointVerification";
                        break;
                    case "50 ppm Single Point Verification":
                        resultName = "SystemResult_50ppmSinglePointVerification";
                        break;
                }

                // resultName is a localisation key for the seven listed names and the raw protocol
                // name otherwise.
                summary = new ProtocolResultSummary(resultName, "SystemResult_PercentDifference", M9CalculationType.Accuracy);

                // Upper-cased copy so the limit test below is case-insensitive, unlike the switch
                // above.
                string protocolName = protocol.Name.ToUpper();

                // "1 PPM" does not match "10 PPM" because the space must follow the 1, so 10 ppm
                // names take the 5/3 limits. ppb and 1 ppm names get 7 and 3; every other
                // non-turbo name gets 5 and 3.
                if (protocolName.Contains("PPB") || protocolName.Contains("1 PPM"))
                {
                    summary.AddOverallResult(
                        "SystemResult_XPercentDifferenceWithinYAndRSDLeqZ," + "SystemResult_TOC," + 7 + "," + 3,
                        ConvertToPassFail(isTOCSinglePoint, UndefinedValue));

                    summary.AddOverallResult(
                        "SystemResult_XPercentDifferenceWithinYAndRSDLeqZ," + "SystemResult_IC," + 7 + "," + 3,
                        ConvertToPassFail(isICSinglePoint, UndefinedValue));
                }
                else
                {
                    summary.AddOverallResult(
                        "SystemResult_XPercentDifferenceWithinYAndRSDLeqZ," + "SystemResult_TOC," + 5 + "," + 3,
                        ConvertToPassFail(isTOCSinglePoint, UndefinedValue));

                    summary.AddOverallResult(
                        "SystemResult_XPercentDifferenceWithinYAndRSDLeqZ," + "SystemResult_IC," + 5 + "," + 3,
                        ConvertToPassFail(isICSinglePoint, UndefinedValue));
                }
            }

            // The four calculation rows are added after the overall results, and the prefix picks
            // the TURBO tags for turbo names.
            summary.AddCalculation("SystemResult_calcTOCPercentDifference", GetValue(resultItems, prefix + "SINGLE VER TOC PERCENT DIFF"));
            summary.AddCalculation("SystemResult_calcICPercentDifference", GetValue(resultItems, prefix + "SINGLE VER IC PERCENT DIFF"));
            summary.AddCalculation("SystemResult_calcTOC_RSD", GetValue(resultItems, prefix + "SINGLE VER TOC RSD"));
            summary.AddCalculation("SystemResult_calcIC_RSD", GetValue(resultItems, prefix + "SINGLE VER IC RSD"));

            resultCollection.Add(summary);

            // Set only after all rows are built; the per-row verdicts above use the separate IC
            // and TOC flags.
            protocol.IsPassed = isSinglePointVerificationPassed;

            return resultCollection;
        }

        /// <summary>
        /// Handles sterile water and system suitability, each with an optional turbo prefix. The
        /// tag prefix and the summary key are built up in two steps: turbo first, then the
        /// suitability kind.
        /// </summary>
        private ResultSummaryCollection HandleSuitabilityVerResults(ProtocolResult protocol, ResultSummaryInfo resultItems, string pharmaList)
        {
            string protocolName = protocol.Name;
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            bool isTurbo = protocolName.Contains("Turbo");
            string prefix = isTurbo ? "TURBO " : string.Empty;
            // Ends up as one of four keys, e.g. "SystemResult_TurboSterileWaterSuitability" for a
            // turbo sterile protocol.
            string resultTypeKey = "SystemResult_" + (isTurbo ? "Turbo" : string.Empty); // Can't define result type type, varies by protocol.

            string percentBlankKey; // Can't define result type expectation.

            // Any name containing "Sterile" counts as sterile water suitability; every other name
            // is treated as system suitability.
            if (protocolName.Contains("Sterile"))
            {
                protocol.ResultType = (int)M9SystemProtocolResultType.SterileWaterSuitability;
                // For a turbo sterile protocol the prefix becomes "TURBO STERILE WATER SUITABILITY
                // ", and the tags read below get their suffixes appended to it.
                prefix += "STERILE WATER SUITABILITY ";
                resultTypeKey += "SterileWaterSuitability";
                percentBlankKey = "SystemResult_calcTOCLevelInBlankVial500ppb";
            }
            else
            {
                protocol.ResultType = (int)M9SystemProtocolResultType.SystemSuitability;
                prefix += "SYSTEM SUITABILITY ";
                resultTypeKey += "SystemSuitability";
                percentBlankKey = "SystemResult_calcTOCLevelInBlankVial100ppb";
            }

            ProtocolResultSummary summary = new ProtocolResultSummary(resultTypeKey, "SystemResult_ResponseEfficiency", M9CalculationType.SDBS);
            summary.AddCalculation("SystemResult_calcPharmacopoeias", pharmaList);
            // GetLimitResult shows the blank result as acceptable, exceeded or not found, instead
            // of pass/fail.
            summary.AddCalculation(percentBlankKey, GetLimitResult(resultItems, prefix + "BLANK RESULT"));
            summary.AddCalculation("SystemResult_calcResponseEfficiency", GetValue(resultItems, prefix + "RESPONSE EFFICIENCY"));
            summary.AddCalculation("SystemResult_calcResponseLimit", GetValue(resultItems, prefix + "RESPONSE LIMIT"));

            // The tag is the bare prefix plus "RESULT", e.g. "SYSTEM SUITABILITY RESULT"; missing
            // counts as failed.
            bool isPassed = GetBooleanResult(resultItems, prefix + "RESULT").GetValueOrDefault();

            summary.AddOverallResult(
                "SystemResult_ResponseEfficiencyBetween85And115",
                ConvertToPassFail(isPassed, UndefinedValue));

            resultCollection.Add(summary);

            protocol.IsPassed = isPassed;
            // Nullable copy of the ACCEPTED tag; absent means IsApplied becomes null.
            protocol.IsApplied = GetBooleanResult(resultItems, prefix + "ACCEPTED");

            return resultCollection;
        }

        /// <summary>
        /// Builds an accuracy row and a precision row. The protocol passes only when both pass, and
        /// the non-turbo accuracy limit depends on the second vial's expected TOC.
        /// </summary>
        private ResultSummaryCollection HandleAccuracyVerResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            // The expected TOC is compared as ppb, so 1000 is the 1 ppm mark between the two
            // accuracy limits.
            int TurboFourPPM2PPMThreshold = 1000; // Vials are TOC ppb.
            string protocolName = protocol.Name;
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.AccuracyPrecision;

            // Splitting on single spaces needs at least two words, or nameElements[1] throws.
            string[] nameElements = protocolName.Split(' ');
            bool isTurbo = protocolName.Contains("Turbo");
            string prefix = isTurbo ? "TURBO " : string.Empty;
            // Joins the first two words without a space: "2 ppm Accuracy" gives
            // "SystemResult_2ppm", then "Accuracy" or "Precision" is appended per row.
            string resultTypeNameKey = "SystemResult_" + nameElements[0] + nameElements[1] + (isTurbo ? "Turbo" : string.Empty);

            ProtocolResultSummary summary = new ProtocolResultSummary(resultTypeNameKey + "Accuracy", "SystemResult_PercentageDifference", M9CalculationType.Accuracy);
            summary.AddCalculation("SystemResult_Accuracy", GetValue(resultItems, prefix + "ACCURACY/PRECISION PERCENT DIFF"));

            bool isAccuracyPassed = GetBooleanResult(resultItems, prefix + "ACCURACY RESULT").GetValueOrDefault();

            string accuracyKeyType;

            if (isTurbo)
            {
                accuracyKeyType = "SystemResult_AccuracyWithin15Percent";
            }
            else
            {
                // Requires at least two vial results; a null VialResultExt throws here.
                decimal? expectedTocPpm = protocol.VialResults.ElementAt(1).VialResultExt.ExpectedTOC;

                // A lifted comparison: null ExpectedTOC compares false and takes the 7 percent
                // key. Example: 2000 ppb takes 5 percent, while exactly 1000 takes 7 percent.
                if (expectedTocPpm > TurboFourPPM2PPMThreshold)
                {
                    accuracyKeyType = "SystemResult_AccuracyWithin5Percent";
                }
                else
                {
                    accuracyKeyType = "SystemResult_AccuracyWithin7Percent";
                }
            }

            summary.AddOverallResult(accuracyKeyType, ConvertToPassFail(isAccuracyPassed, UndefinedValue));
            resultCollection.Add(summary);

            // The summary variable is reused; the accuracy row was already added, so replacing it
            // here does not affect the collection.
            summary = new ProtocolResultSummary(resultTypeNameKey + "Precision", "SystemResult_RelativeStandardDeviation", M9CalculationType.Precision);
            summary.AddCalculation("SystemResult_RelativeStandardDeviation", GetValue(resultItems, prefix + "ACCURACY/PRECISION RSD"));

            bool isPrecisionPassed = GetBooleanResult(resultItems, prefix + "PRECISION RESULT").GetValueOrDefault();

            string prefixOfTOC = "SystemResult_RSDOfTOCReadingsWithin";

            // Precision always uses the 3 percent key, turbo or not.
            string precisionKeyType = prefixOfTOC + "3Percent";
            summary.AddOverallResult(precisionKeyType, ConvertToPassFail(isPrecisionPassed, UndefinedValue));
            resultCollection.Add(summary);

            // Missing accuracy or precision tags count as failed.
            protocol.IsPassed = isAccuracyPassed && isPrecisionPassed;

            return resultCollection;
        }

        /// <summary>
        /// One SDBS summary row with two checks, a blank TOC limit and a corrected SDBS limit, both
        /// of which must pass.
        /// </summary>
        private ResultSummaryCollection HandleSdbsResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            bool isTurbo = protocol.Name.Contains("Turbo");
            string prefix = isTurbo ? "TURBO " : string.Empty;
            string resultTypeKey = "SystemResult_" + (isTurbo ? "Turbo" : string.Empty);

            protocol.ResultType = (int)M9SystemProtocolResultType.SdbsSuitability;

            ProtocolResultSummary summary = new ProtocolResultSummary(resultTypeKey + "SDBSSuitability", "SystemResult_RelativeRecovery", M9CalculationType.Robustness);

            summary.AddCalculation("SystemResult_calcTOCBlankAverage", GetValue(resultItems, prefix + "SDBS SUITABILITY BLANK TOC"));
            summary.AddCalculation("SystemResult_calcBlankCorrectedAverage", GetValue(resultItems, prefix + "SDBS SUITABILITY BLANK CORRECTED SDBS"));

            bool isTocOverallResult = GetBooleanResult(resultItems, prefix + "SDBS SUITABILITY BLANK TOC RESULT").GetValueOrDefault();
            bool isCorrectedOverallResult = GetBooleanResult(resultItems, prefix + "SDBS SUITABILITY BLANK CORRECTED SDBS RESULT").GetValueOrDefault();
            // Both RESULT tags must read as passing; a missing one fails the protocol.
            bool isPassed =isTocOverallResult && isCorrectedOverallResult;

            summary.AddOverallResult("SystemResult_BlankAverageLeq250", ConvertToPassFail(isTocOverallResult, UndefinedValue));
            summary.AddOverallResult("SystemResult_CorrectedAverageGeq450", ConvertToPassFail(isCorrectedOverallResult, UndefinedValue));

            resultCollection.Add(summary);

            protocol.IsPassed = isPassed;

            return resultCollection;
        }

        /// <summary>
        /// One ICR row; the verdict comes from a single RESULT tag.
        /// </summary>
        private ResultSummaryCollection HandleIcrResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.IcrValidation;

            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_25ppmICRValidation", "SystemResult_PercentageDifference", M9CalculationType.ICR);
            summary.AddCalculation("SystemResult_calcPercentDifference", GetValue(resultItems, "ICR VALIDATION PERCENT DIFF"));

            // GetValueOrDefault has already turned a missing tag into false before the value is
            // stored as nullable.
            bool? isPassed = GetBooleanResult(resultItems, "ICR VALIDATION RESULT").GetValueOrDefault();

            summary.AddOverallResult("SystemResult_PercentDifferenceGeq95", ConvertToPassFail(isPassed, UndefinedValue));
            resultCollection.Add(summary);

            protocol.IsPassed = isPassed;

            return resultCollection;
        }

        /// <summary>
        /// Builds a correlation row and an intercept row. Only the R-squared result decides
        /// IsPassed, and the second vial's temperature compensation is shown as for conductivity
        /// verification.
        /// </summary>
        private ResultSummaryCollection HandleCondLinearityResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.SampleCondLinearity;

            // ElementAt(1) requires at least two vial results.
            VialResult vial = protocol.VialResults.ElementAt(1); // dilution vial (second across all results)
            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_Cond_Linearity", "SystemResult_SquareofCorrelationCoefficient", M9CalculationType.Linearity);

            VialCondAlgorithm VialCondAlgorithm = vial.CondAlgorithmEnum;
            string tempComp = VialCondAlgorithm.ToString();

            summary.AddCalculation("SystemResult_TempCompensation", tempComp);
            if (VialCondAlgorithm == VialCondAlgorithm.Linear)
            {
                // Same formatting as the conductivity verification handler: a stored 0.02 shows as
                // "2.00 %"; a null coefficient with the linear algorithm throws.
                var linCoef = (double)vial.CondLinearCoefficient.Value * 100;
                string linCoefFormatted = string.Format("{0:N2} %", linCoef);
                summary.AddCalculation("SystemResult_LinearCoefficient", linCoefFormatted);
            }

            summary.AddCalculation("SystemResult_CorrelationCoefficient", GetValue(resultItems, "LINEARITY CORRELATION COEFFICIENT"));
            summary.AddCalculation("SystemResult_calcSquareofCorrelationCoefficient", GetValue(resultItems, "LINEARITY R SQUARED"));

            // No turbo prefix here; conductivity linearity always reads the plain LINEARITY tags.
            bool isRSQPassed = GetBooleanResult(resultItems, "LINEARITY RESULT").GetValueOrDefault();

            summary.AddOverallResult("SystemResult_SquareofCorrelationCoefficientGreaterThan999", ConvertToPassFail(isRSQPassed, UndefinedValue));
            resultCollection.Add(summary);

            // The intercept row carries values only and adds no overall result.
            summary = new ProtocolResultSummary("SystemResult_Intercept", "SystemResult_YIntercept", M9CalculationType.Intercept);
            summary.AddCalculation("SystemResult_YSlope", GetValue(resultItems, "LINEARITY Y SLOPE"));
            summary.AddCalculation("SystemResult_calcYIntercept", GetValue(resultItems, "LINEARITY Y INTERCEPT"));
            summary.AddCalculation("SystemResult_SumOfSquares", GetValue(resultItems, "LINEARITY RESIDUAL SUM OF SQUARES"));

            bool isSDPassed = true;
            resultCollection.Add(summary);

            protocol.IsPassed = isRSQPassed && isSDPassed;

            return resultCollection;
        }

        /// <summary>
        /// Builds an R-squared row plus either a repetitive measurement row or an intercept row;
        /// LOD and LOQ go on whichever second row was chosen.
        /// </summary>
        private ResultSummaryCollection HandleLinearityResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.Linearity;

            string protocolName = protocol.Name;
            bool isTurbo = protocolName.Contains("Turbo");
            string prefix = isTurbo ? "TURBO " : string.Empty;
            string resultTypeKey = "SystemResult_" + (isTurbo ? "Turbo" : string.Empty);

            ProtocolResultSummary summary = new ProtocolResultSummary(resultTypeKey + "Linearity", "SystemResult_SquareofCorrelationCoefficient", M9CalculationType.Linearity);
            summary.AddCalculation("SystemResult_calcSquareofCorrelationCoefficient", GetValue(resultItems, prefix + "LINEARITY R SQUARED"));

            bool isRSQPassed = GetBooleanResult(resultItems, prefix + "LINEARITY RESULT").GetValueOrDefault();
            summary.AddOverallResult("SystemResult_SquareofCorrelationCoefficientWithin96hundredths", ConvertToPassFail(isRSQPassed, UndefinedValue));

            resultCollection.Add(summary);

            // Either a name containing "LinearityRM" or a first vial flagged for LOD by repeated
            // measurements selects the repetitive measurement row. The null-conditional chain
            // makes an empty vial list or a missing extension count as not flagged.
            if (protocolName.Contains("LinearityRM") ||
                    protocol.VialResults.FirstOrDefault()?.VialResultExt?.LODByRepMeasurements == true)
            {
                summary = new ProtocolResultSummary("SystemResult_RMeasurements", "SystemResult_RMeasurements",
                    M9CalculationType.RepetitiveMeasurements);
            }
            else
            {
                summary = new ProtocolResultSummary("SystemResult_Intercept", "SystemResult_YIntercept", M9CalculationType.Intercept);
                summary.AddCalculation("SystemResult_calcYIntercept", GetValue(resultItems, prefix + "LINEARITY Y INTERCEPT"));
            }

            // Added after the if/else, so LOD and LOQ rows follow the Y intercept in the intercept
            // case and stand alone in the repetitive measurement case.
            summary.AddCalculation("SystemResult_calcLimitofDetection", GetValue(resultItems, prefix + "LINEARITY LOD"));
            summary.AddCalculation("SystemResult_calcLimitofQuantitation", GetValue(resultItems, prefix + "LINEARITY LOQ"));

            resultCollection.Add(summary);

            protocol.IsPassed = isRSQPassed;

            return resultCollection;
        }

        /// <summary>
        /// Three recovery values with a single combined verdict; every standard must pass.
        /// </summary>
        private ResultSummaryCollection HandleSpecificityResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.Specificity;

            bool isTurbo = protocol.Name.Contains("Turbo");
            string prefix = isTurbo ? "TURBO " : string.Empty;
            string resultTypeKey = "SystemResult_500ppb" + (isTurbo ? "Turbo" : string.Empty);

            ProtocolResultSummary summary = new ProtocolResultSummary(resultTypeKey + "Specificity", "SystemResult_PercentRecovery", M9CalculationType.Robustness);

            summary.AddCalculation("SystemResult_MethanolStandard", GetValue(resultItems, prefix + "SPECIFICITY METHANOL RELATIVE RECOVERY"));
            summary.AddCalculation("SystemResult_NicotinamideStandard", GetValue(resultItems, prefix + "SPECIFICITY NICOTINAMIDE RELATIVE RECOVERY"));
            summary.AddCalculation("SystemResult_PotassiumHydrogenPhthalateStandard", GetValue(resultItems, prefix + "SPECIFICITY KHP RELATIVE RECOVERY"));

            bool isMethPassed = GetBooleanResult(resultItems, prefix + "SPECIFICITY METHANOL RESULT").GetValueOrDefault();
            bool isNicPassed = GetBooleanResult(resultItems, prefix + "SPECIFICITY NICOTINAMIDE RESULT").GetValueOrDefault();
            bool isKHPPassed = GetBooleanResult(resultItems, prefix + "SPECIFICITY KHP RESULT").GetValueOrDefault();
            // Any missing or failing standard makes the protocol fail, and the one overall row
            // shows that combined verdict, not each standard's.
            bool isPassed = isMethPassed && isNicPassed && isKHPPassed;

            // Key reads "With" rather than "Within"; it must match the localisation key as
            // written.
            summary.AddOverallResult("SystemResult_PercentRecoveryWith85And115", ConvertToPassFail(isPassed, UndefinedValue));

            resultCollection.Add(summary);

            protocol.IsPassed = isPassed;

            return resultCollection;
        }

        /// <summary>
        /// One relative recovery row with one verdict, read with the turbo prefix when the name
        /// contains "Turbo".
        /// </summary>
        private ResultSummaryCollection HandleRobustnessResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.Robustness;

            bool isTurbo = protocol.Name.Contains("Turbo");
            string prefix = isTurbo ? "TURBO " : string.Empty;
            string resultTypeKey = "SystemResult_500ppb" + (isTurbo ? "Turbo" : string.Empty);

            ProtocolResultSummary summary = new ProtocolResultSummary(resultTypeKey + "Robustness", "SystemResult_RelativeRecovery", M9CalculationType.Robustness);
            string valueType = GetValue(resultItems, prefix + "ROBUSTNESS RELATIVE RECOVERY");
            summary.AddCalculation("SystemResult_calcRelativeRecovery", valueType);

            bool isPassed = GetBooleanResult(resultItems, prefix + "ROBUSTNESS RESULT").GetValueOrDefault();

            summary.AddOverallResult("SystemResult_RelativeRecoveryWithin85And115", ConvertToPassFail(isPassed, UndefinedValue));

            resultCollection.Add(summary);

            protocol.IsPassed = isPassed;

            return resultCollection;
        }


        /// <summary>
        /// Only influent/effluent steps produce rows. A protocol with user criteria alone gets an
        /// empty collection and keeps its existing IsPassed.
        /// </summary>
        private ResultSummaryCollection HandleUserProtocolResults(ProtocolResult protocol, ResultSummaryInfo resultItems)
        {
            ResultSummaryCollection resultCollection = new ResultSummaryCollection();
            protocol.ResultType = (int)M9SystemProtocolResultType.UserProtocol;

            // Influent/Effluent user verification protocol parts.
            if (protocol.HasInfluentAndEffluentSteps)
            {
                // Always adds exactly one summary, even when no TOC REMOVAL PERCENT DIFF items
                // exist, so the count check below is true whenever this runs.
                PopulateInfluentEffluentResults(protocol, resultItems, resultCollection);
            }

            // Count() on the collection; true only after PopulateInfluentEffluentResults has run.
            if (resultCollection.Count() > 0)
            {
                // All influent/effluent results are passing by default, and they only count toward to protocol's overall result.
                protocol.IsPassed = true;
            }

            return resultCollection;
        }

        /// <summary>
        /// Gathers every TOC REMOVAL PERCENT DIFF item, duplicates included, into one summary
        /// appended to resultData.
        /// </summary>
        private void PopulateInfluentEffluentResults(ProtocolResult protocol, ResultSummaryInfo resultItems, ResultSummaryCollection resultData)
        {
            ProtocolResultSummary summary = new ProtocolResultSummary("SystemResult_TocRemovalPercentDiff", "SystemResult_TocRemovalPercentDiff", M9CalculationType.TocRemoval);

            // Unlike GetResult, this returns all matching items, so each influent/effluent pair in
            // the import gets its own row.
            foreach (ResultSummaryItem item in resultItems.GetResultSummaryItemsFromKey("TOC REMOVAL PERCENT DIFF"))
            {
                // Lines built by ParseProtocolResults carry Value2 and Value3 as extra fields, so
                // items from that path have at least two and take this branch.
                if (item.ExtraInfo.Count > 1)
                {
                    // Label is Value2 and Value3 joined by " - ": values "Inlet" and "Outlet" give
                    // "Inlet - Outlet", with Value1 as the row value.
                    string outputLine = string.Format("{0} - {1}", item.ExtraInfo[0], item.ExtraInfo[1]);

                    string value = item.Value;

                    summary.AddCalculation(outputLine, value);
                }
                else
                {
                    string value = item.Value;
                    summary.AddCalculation("SystemResult_TocRemovalPercentDiff", value);
                }
            }

            resultData.Add(summary);
        }

        /// <summary>
        /// true gives the passed key, false the failed key and null the fallback; callers pass
        /// NotEnabled or UndefinedValue to pick how a missing verdict reads.
        /// </summary>
        private string ConvertToPassFail(bool? result, string fallback = "SystemResult_Undefined")
        {
            if (result != null)
            {
                return result.Value == false ? "SystemResult_Failed" : "SystemResult_Passed";
            }
            else
            {
                return fallback;
            }
        }

        /// <summary>
        /// Searches the list of keys given and returns true if every key is "Applied" or "Accepted, false otherwise.
        /// </summary>
        private bool? GetBooleanResult(ResultSummaryInfo info, params string[] keys)
        {
            // Starts true so a call with no keys returns true.
            bool? acceptance = true;

            foreach (string key in keys)
            {
                // Trimmed before the word comparisons, so " Passed " still matches.
                string result = info.GetResult(key)?.Trim();

                // The value should be in string form.
                if (result == null)
                {
                    // Returns at once, so a missing key makes the whole result null even if an
                    // earlier key already failed.
                    return null;
                }

                // Case-insensitive whole-word matches; "changed" counts as success so autozero
                // change flags read as true.
                if (result.Equals("applied", StringComparison.OrdinalIgnoreCase) ||
                        result.Equals("accepted", StringComparison.OrdinalIgnoreCase) ||
                            result.Equals("passed", StringComparison.OrdinalIgnoreCase) ||
                                result.Equals("true", StringComparison.OrdinalIgnoreCase) ||
                                    result.Equals("changed", StringComparison.OrdinalIgnoreCase))
                {
                    // A no-op: a passing key leaves the value as it was and cannot undo an earlier
                    // false.
                    acceptance &= true;
                }
                else if (result.Equals("rejected", StringComparison.OrdinalIgnoreCase) ||
                        result.Equals("failed", StringComparison.OrdinalIgnoreCase) ||
                            result.Equals("false", StringComparison.OrdinalIgnoreCase) ||
                                result.Equals("unchanged", StringComparison.OrdinalIgnoreCase))
                {
                    // The loop continues after a failure, so keys ["Failed", missing] give null,
                    // while ["Failed", "Passed"] give false.
                    acceptance = false;
                }
                else
                {
                    // Any other word, such as a number or "Unstable", makes the whole answer null.
                    return null;
                }
            }

            return acceptance;
        }

        /// <summary>
        /// Returns the raw Value1 text of the first matching tag, untrimmed; passing null as the
        /// fallback lets callers test whether the tag exists.
        /// </summary>
        private string GetValue(ResultSummaryInfo info, string key, string fallback = "VerResultInfo_lblNotFound")
        {
            // The value can be an empty string when the tag exists but its first value was empty,
            // and the fallback does not apply to that.
            return info.GetResult(key) ?? fallback;
        }

        /// <summary>
        /// Three outcomes: acceptable for a passing word, exceeded for a failing word, and not
        /// found for a missing or unrecognised value.
        /// </summary>
        private string GetLimitResult(ResultSummaryInfo info, string key)
        {
            bool? result = GetBooleanResult(info, key);

            if (result == null)
            {
                return NotFound;
            }

            // result is known non-null here, so == true selects acceptable and false selects
            // exceeded limit.
            return result.Value == true ? "SystemResult_Acceptable" : "SystemResult_ExceededLimit";
        }

        /// <summary>
        /// Same null handling as ConvertToPassFail but with changed/unchanged keys;
        /// GetBooleanResult maps "changed" to true.
        /// </summary>
        private string ConvertToChangedUnchanged(bool? result, string fallback = "SystemResult_Undefined")
        {
            if (result != null)
            {
                return result.Value == false ? "SystemResult_Unchanged" : "SystemResult_Changed";
            }
            else
            {
                return fallback;
            }
        }

        /// <summary>
        /// Checks in fixed priority: unstable, then unchanged, then changed. If several flags are
        /// true the earlier one wins; if none is true, or all are null, the fallback is returned.
        /// </summary>
        private string ConvertToChangedUnchangedUnstable(bool? changed, bool? unchanged, bool? unstable, string fallback = "SystemResult_Undefined")
        {
            if (unstable == true)
            {
                return "SystemResult_Unstable";

            }
            if (unchanged == true)
            {
                return "SystemResult_Unchanged";
            }
            if (changed == true)
            {
                return "SystemResult_Changed";
            }

            return fallback;
        }
        #endregion


        #endregion

        #region Objects

        /// <summary>
        /// Keyed store of parsed lines. Each line becomes an item with Key, Value and ExtraInfo,
        /// and lookups compare keys case-insensitively.
        /// </summary>
        public class ResultSummaryInfo
        {
            /// <summary>
            /// Field positions in a comma-split line; the first two slots are empty in lines built
            /// by ParseProtocolResults and are never read.
            /// </summary>
            private static class ResultSummaryIndex
            {
                public const int ProtocolID = 0;
                public const int CreationDate = 1;
                public const int ResultTag = 2;
                public const int ResultValue = 3;
                /// <summary>
                /// Minimum field count: a line needs a tag and a value, at indexes 2 and 3.
                /// </summary>
                public const int STD_SIZE = 4;
                /// <summary>
                /// Equal to STD_SIZE: extra fields start right after the value.
                /// </summary>
                public const int ExtraValues = 4;
            }

            /// <summary>
            /// The list is created here so AddResult and the lookups never meet a null list.
            /// </summary>
            public ResultSummaryInfo()
            {
                _verResults = new List<ResultSummaryItem>();
            }

            private List<ResultSummaryItem> _verResults;

            /// <summary>
            /// Lines with fewer than four fields are ignored without error, and anything after the
            /// value is kept in ExtraInfo in order.
            /// </summary>
            public void AddResult(string newResult)
            {

                // A comma inside a converted value adds a field and shifts the text after it into
                // ExtraInfo.
                var segments = newResult.Split(',');

                // Example: ",,TAG,1.2,A,B" splits into six fields, giving Key "TAG", Value "1.2"
                // and ExtraInfo ["A", "B"].
                if (segments.Count() >= ResultSummaryIndex.STD_SIZE)
                {
                    var result = new ResultSummaryItem()
                    {
                        Key = segments[ResultSummaryIndex.ResultTag],
                        Value = segments[ResultSummaryIndex.ResultValue]
                    };

                    // With exactly four fields ExtraInfo stays empty, which is not null.
                    if (segments.Count() > ResultSummaryIndex.STD_SIZE)
                    {
                        for (int i = ResultSummaryIndex.ExtraValues; i < segments.Count(); i++)
                        {
                            string info = segments[i];
                            result.ExtraInfo.Add(info);
                        }
                    }

                    _verResults.Add(result);
                }
            }

            /// <summary>
            /// Returns the Value of the first item whose key matches ignoring case, or null when
            /// none does, so with duplicate tags the earliest line wins.
            /// </summary>
            public string GetResult(string key)
            {
                // Linear scan, so each lookup walks the list from the start.
                var foundResult = _verResults.FirstOrDefault(result => result.Key.Equals(key, StringComparison.OrdinalIgnoreCase));

                return foundResult?.Value;
            }

            /// <summary>
            /// Returns a new list of every matching item in insertion order, or an empty list when
            /// none match.
            /// </summary>
            public List<ResultSummaryItem> GetResultSummaryItemsFromKey(string key)
            {
                return _verResults.Where(result => result.Key.Equals(key, StringComparison.OrdinalIgnoreCase)).ToList();
            }

            /// <summary>
            /// Same first-match rule as GetResult, returning that item's own ExtraInfo list rather
            /// than a copy, or null when no key matches.
            /// </summary>
            public List<string> GetExtraInfoFromKey(string key)
            {
                var foundResult = _verResults.FirstOrDefault(result => result.Key.Equals(key, StringComparison.OrdinalIgnoreCase));

                return foundResult?.ExtraInfo;
            }
        }

        /// <summary>
        /// One parsed line: the tag name, its first value and any later values.
        /// </summary>
        public class ResultSummaryItem
        {
            public string Key { get; set; }
            public string Value { get; set; }
            /// <summary>
            /// Created empty in the constructor, so AddResult can add to it without a null check.
            /// </summary>
            public List<string> ExtraInfo { get; set; }

            public ResultSummaryItem()
            {
                ExtraInfo = new List<string>();
            }
        }

        #endregion
    }
}
