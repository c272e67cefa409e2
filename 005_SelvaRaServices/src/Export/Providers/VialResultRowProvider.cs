/*
 * Turns vial results into export rows: one vial header row, then for each vial its data row, a
 * sample header row, one row per kept sample and a blank separator. CreateVialRow and
 * CreateSampleRow build a header or a data row through the same sequence of checks, so titles and
 * values line up column by column. Columns are chosen by the ExportDisplay settings, read from
 * ActiveSettings on every row, and by the hasToc, hasCond and hasFlowRate flags given at
 * construction. Missing values are written as "---".
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Export.Providers
{
    public class VialResultRowProvider : RowProvider
    {
        private IEnumerable<VialResult> _vials;

        /// <summary>
        /// The vials that ProtocolResult reports as blank corrected, computed once in the
        /// constructor. This set decides whether the blank-corrected column exists at all and which
        /// vials show Yes.
        /// </summary>
        private IEnumerable<VialResult> _blankCorrectedVials;

        /// <summary>
        /// Gates the TOC, IC and TC columns in both vial and sample rows.
        /// </summary>
        private bool _hasToc;

        /// <summary>
        /// Gates the rCond, temperature and tCond columns for vials and samples, and the
        /// conductivity algorithm column for vials only.
        /// </summary>
        private bool _hasCond;

        /// <summary>
        /// Gates the AcidRate and OxidRate columns, which appear in vial rows only.
        /// </summary>
        private bool _hasFlowRate;

        public VialResultRowProvider(IEnumerable<VialResult> vials, bool hasToc, bool hasCond, bool hasFlowRate)
        {
            _vials = vials;
            _hasToc = hasToc;
            _hasCond = hasCond;
            _hasFlowRate = hasFlowRate;
            // Computed up front so each vial row needs only a membership check rather than
            // recomputing the set.
            _blankCorrectedVials = ProtocolResult.GetBlankCorrectedVials(vials);
        }

        /// <summary>
        /// Called with no vial, this builds the header row: a new empty VialResult runs through the
        /// same checks while AddData writes column titles instead of values. Every check depends
        /// only on settings and constructor flags, never on vial data, so header and data rows get
        /// the same columns.
        /// </summary>
        private Row CreateVialRow(VialResult vial = null)
        {
            bool isHeader = vial == null;

            if (isHeader)
            {
                vial = new VialResult();
            }
            var settings = ActiveSettings.Instance.ExportDisplay;

            CustomRow row = new CustomRow();

            if (settings.SampleName)
            {
                AddData(DsResources.SampleName, vial.SampleName);
            }

            if (settings.LotNumber)
            {
                AddData(DsResources.LotNumber, vial.LotNumber.FallbackIfNull("---"));
            }

            if (settings.SampleType)
            {
                AddData(DsResources.SampleType, EnumNames.GetName(vial.SampleTypeEnum));
            }

            if (settings.SampleResultMode)
            {
                AddData(DsResources.SampleMode, StringFormat.SampleMode(vial.VialModeId, "---"));
            }

            {
                // Start date, end date and step number are not tied to any setting, so every vial
                // row has them.
                AddData(DsResources.StartDate, DateFormatter.ToTimestamp(vial.StartedDate, "---"));
            }

            {
                AddData(DsResources.EndDate, DateFormatter.ToTimestamp(vial.CompleteDate, "---"));
            }

            {
                AddData(DsResources.StepNumber, vial.StepNumber.FallbackIfNull("---"));
            }

            if (settings.Turbo)
            {
                AddData(DsResources.Turbo, vial.Turbo.OnOff("---"));
            }

            if (settings.Autoreagents)
            {
                AddData(DsResources.Autoreagents, vial.AutoReagent.OnOff("---"));
            }

            if (settings.Icr)
            {
                AddData(DsResources.ICR, vial.ICR.OnOff("---"));
            }

            {
                // A missing slow flush time counts as 0, so slow null plus fast 30 exports 30. The
                // sum goes into a single flush-time column.
                int slowFlushTime = vial.SlowFlushTime ?? 0;
                if (settings.FlushTime)
                {
                    AddData(DsResources.Export_FlushTime, NumberFormat.FlushTime(slowFlushTime + vial.FastFlushTime, false, "---"), CellDataType.Double);
                }
            }

            // Both flow-rate columns require _hasFlowRate first and then their own setting.
            if (_hasFlowRate)
            {
                if (settings.AcidRate)
                {
                    AddData(DsResources.Export_AcidRate, NumberFormat.FlowRate(vial.AcidFlowRate, false, "---"), CellDataType.Double);
                }

                if (settings.OxidRate)
                {
                    AddData(DsResources.Export_OxidRate, NumberFormat.FlowRate(vial.OxidFlowRate, false, "---"), CellDataType.Double);
                }
            }

            // Shared by every column. In the header row it adds the title in header style;
            // otherwise it adds the value with the given data type. It captures row and isHeader,
            // which lets the code above call it before its declaration.
            void AddData(string header, object value, CellDataType dataType = CellDataType.Text)
            {
                if (isHeader)
                {
                    row.Add(header, CellStyle.Header);
                }
                else
                {
                    row.Add(value, CellStyle.Default, dataType);
                }
            }

            if (_hasToc)
            {
                if (settings.Toc)
                {
                    var analyzer = vial.AnalyzerType;
                    // The TOC average formatter takes the vial's analyzer type, but the standard
                    // deviation formatter does not.
                    AddData(DsResources.Export_TocAvg, NumberFormat.TocLod(vial.tocAvg, analyzer, false, "---"), CellDataType.Double);
                    AddData(DsResources.Export_TocStdDev, NumberFormat.TocNoLod(vial.tocStd, false, "---"), CellDataType.Double);
                    AddData(DsResources.Export_TocRsd, NumberFormat.Percent(vial.tocRsd, false, "---"), CellDataType.Double);
                }

                if (settings.Ic)
                {
                    AddData(DsResources.Export_IcAvg, NumberFormat.IC(vial.icAvg, false, "---"), CellDataType.Double);
                    AddData(DsResources.Export_IcStdDev, NumberFormat.IC(vial.icStd, false, "---"), CellDataType.Double);
                    AddData(DsResources.Export_IcRsd, NumberFormat.Percent(vial.icRsd, false, "---"), CellDataType.Double);
                }

                if (settings.Tc)
                {
                    AddData(DsResources.Export_TcAvg, NumberFormat.TC(vial.tcAvg, false, "---"), CellDataType.Double);
                    AddData(DsResources.Export_TcStdDev, NumberFormat.TC(vial.tcStd, false, "---"), CellDataType.Double);
                    AddData(DsResources.Export_TcRsd, NumberFormat.Percent(vial.tcRsd, false, "---"), CellDataType.Double);
                }
            }

            if (_hasCond)
            {
                if (settings.RCond)
                {
                    // All rCond and tCond values are formatted to four significant figures.
                    AddData(DsResources.Export_rCondAvg, NumberFormat.Conductivity(vial.rCondAvg, false, sigFigs: 4, "---"), CellDataType.Double);

                    AddData(DsResources.Export_rCondStdDev, NumberFormat.Conductivity(vial.rCondStd, false, sigFigs: 4, "---"), CellDataType.Double);

                    AddData(DsResources.Export_rCondRsd, NumberFormat.Percent(vial.rCondRsd, false, "---"), CellDataType.Double);
                }

                if (settings.Temp)
                {
                    AddData(DsResources.Export_TempAvg, NumberFormat.Temperature(vial.tempAvg, false, "---"), CellDataType.Double);

                    AddData(DsResources.Export_TempStdDev, NumberFormat.TemperatureStdDev(vial.tempStd, false, "---"), CellDataType.Double);

                    AddData(DsResources.Export_TempRsd, NumberFormat.Percent(vial.tempRsd, false, "---"), CellDataType.Double);
                }

                if (settings.TCond)
                {
                    AddData(DsResources.Export_tCondAvg, NumberFormat.Conductivity(vial.tCondAvg, false, sigFigs: 4, "---"), CellDataType.Double);

                    AddData(DsResources.Export_tCondStdDev, NumberFormat.Conductivity(vial.tCondStd, false, sigFigs: 4, "---"), CellDataType.Double);

                    AddData(DsResources.Export_tCondRsd, NumberFormat.Percent(vial.tCondRsd, false, "---"), CellDataType.Double);
                }

                if (settings.CondAlgorith)
                {
                    // For the linear algorithm the coefficient is appended as "name (coefficient
                    // label value)". Any other algorithm writes only its name.
                    if (vial.CondAlgorithmEnum == Objects.Data.Constants.VialCondAlgorithm.Linear)
                    {
                        string coefficient = NumberFormat.Percent(vial.CondLinearCoefficient, true, "---");

                        string value = string.Format("{0} ({1} {2})", EnumNames.GetName(vial.CondAlgorithmEnum), DsResources.Export_LinearCoefficient, coefficient);

                        AddData(DsResources.CondAlgorithm, value);
                    }
                    else
                    {
                        AddData(DsResources.CondAlgorithm, EnumNames.GetName(vial.CondAlgorithmEnum));
                    }
                }
            }

            // The column appears only when at least one vial was blank corrected. Each vial then
            // gets Yes or No from a Contains check against the precomputed set.
            if (_blankCorrectedVials.Any())
            {
                bool isBlankCorrected = _blankCorrectedVials.Contains(vial);

                AddData(DsResources.IsBlankCorrected, StringFormat.YesNo(isBlankCorrected, "---"));
            }

            return row;
        }

        /// <summary>
        /// Follows the same header or data scheme as CreateVialRow, with its own AddData.
        /// limitFlags is the sample's LimitFlags cast to LodDataType and is passed to the TOC,
        /// rCond and tCond formatters.
        /// </summary>
        private Row CreateSampleRow(SampleResult sample = null)
        {
            bool isHeader = sample == null;

            if (isHeader)
            {
                sample = new SampleResult();
            }
            var settings = ActiveSettings.Instance.ExportDisplay;
            var limitFlags = (Objects.Data.Constants.LodDataType)sample.LimitFlags;

            CustomRow row = new CustomRow();

            void AddData(string header, object value, CellDataType dataType = CellDataType.Text)
            {
                if (isHeader)
                {
                    row.Add(header, CellStyle.Header);
                }
                else
                {
                    row.Add(value, CellStyle.Default, dataType);
                }
            }

            {
                // Repeat number and timestamp are written for every sample regardless of settings.
                AddData(DsResources.RepNumber, sample.RepeatNum.FallbackIfNull("---"), CellDataType.Double);
            }

            if (settings.RejectedReps)
            {
                // Rejected samples are marked "X" and the rest are left empty. The column only
                // exists when rejected reps are exported, which is also the only case where
                // GetEnumerator keeps them.
                AddData(DsResources.Rejected, sample.IsReject == true ? "X" : "");
            }

            {
                AddData(DsResources.Timestamp, DateFormatter.ToTimestamp(sample.Timestamp, "---"), CellDataType.DateTime);
            }

            // A sample with IsResistivity true gets no TOC or conductivity columns and ends after
            // the timestamp; null or false counts as not resistivity.
            if (sample.IsResistivity != true)
            {
                if (_hasToc)
                {
                    // A sample without a linked VialResult formats with AnalyzerType.None.
                    var vialAnalyzer = sample.VialResult?.AnalyzerType ?? Objects.Data.Constants.AnalyzerType.None;
                    if (settings.Toc)
                    {
                        AddData(DsResources.Export_Toc, NumberFormat.TocLod(sample.TOC, vialAnalyzer, limitFlags, false, "---"), CellDataType.Double);
                    }

                    if (settings.Ic)
                    {
                        AddData(DsResources.Export_Ic, NumberFormat.IC(sample.IC, false, "---"), CellDataType.Double);
                    }

                    if (settings.Tc)
                    {
                        AddData(DsResources.Export_Tc, NumberFormat.TC(sample.TC, false, "---"), CellDataType.Double);
                    }
                }

                if (_hasCond)
                {
                    var vialAnalyzer = sample.VialResult?.AnalyzerType ?? Objects.Data.Constants.AnalyzerType.None;
                    if (settings.RCond)
                    {
                        AddData(DsResources.Export_rCond, NumberFormat.RCondLod(sample.RCond, vialAnalyzer, limitFlags, false, "---"), CellDataType.Double);
                    }

                    if (settings.Temp)
                    {
                        // Temperature is added with the default Text type, unlike the other
                        // measurement columns, which are Double.
                        AddData(DsResources.Export_Temp, NumberFormat.Temperature(sample.Temp, false, "---"));
                    }

                    if (settings.TCond)
                    {
                        AddData(DsResources.Export_tCond, NumberFormat.TCondLod(sample.TCond, vialAnalyzer, limitFlags, false, "---"), CellDataType.Double);
                    }
                }
            }

            return row;
        }

        /// <summary>
        /// Yields the vial header once, then for each vial its row, a fresh sample header, the kept
        /// samples and Row.Empty. Rows are built lazily, so settings are read while enumerating.
        /// </summary>
        public override IEnumerator<Row> GetEnumerator()
        {
            yield return CreateVialRow();

            foreach (var vial in _vials)
            {
                yield return CreateVialRow(vial);

                yield return CreateSampleRow();

                foreach (SampleResult sample in vial.SampleResults)
                {
                    // When rejected reps are not exported, samples with IsReject true are skipped;
                    // null or false are kept.
                    if (!ActiveSettings.Instance.ExportDisplay.RejectedReps && sample.IsReject == true)
                    {
                        continue;
                    }
                    yield return CreateSampleRow(sample);
                }

                yield return Row.Empty; // vial separator blank row
            }
        }
    }
}
