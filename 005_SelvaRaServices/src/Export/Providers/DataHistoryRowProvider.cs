/*
 * Turns a sequence of sample results into export rows: one header row, one data row per sample,
 * then an empty row. One method builds both header and data rows, so both pass through the same
 * export display checks in the same order and each header sits above its value. When rejected reps
 * are not displayed, those samples are dropped during enumeration. Settings are read from
 * ActiveSettings.Instance each time a row is built, so they need to stay unchanged for one
 * enumeration to keep the header and data columns matched.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Providers
{
    public class DataHistoryRowProvider : RowProvider
    {
        /// <summary>
        /// Held as given and read lazily in GetEnumerator, so each enumeration walks the source
        /// again.
        /// </summary>
        private IEnumerable<SampleResult> _samples;

        public DataHistoryRowProvider(IEnumerable<SampleResult> samples)
        {
            _samples = samples;
        }

        /// <summary>
        /// With no sample this builds the header row. A blank SampleResult is created so that every
        /// property read below needs no null check, and AddData writes header labels instead of
        /// values.
        /// </summary>
        private Row CreateRow(SampleResult sample = null)
        {
            bool isHeader = sample == null;
            if (isHeader)
            {
                sample = new SampleResult();
            }

            // The flags are passed to the TOC, rCond and tCond formatters so limit handling can
            // depend on them.
            var flags = (LodDataType)sample.LimitFlags;
            var disp = ActiveSettings.Instance.ExportDisplay;
            // A missing VialResult becomes an empty one, so vial fields are read directly below.
            // Protocol and analyzer can still be null and are reached through ?.
            var vial = sample.VialResult ?? new VialResult();
            var protocol = vial.ProtocolResult;
            var analyzer = vial.Analyzer;
            // Falls back to AnalyzerType.None when there is no analyzer, for the limit-aware
            // number formatters.
            var analyzerType = analyzer?.AnalyzerTypeEnum ?? AnalyzerType.None;
            // Location, site and region come from the analyzer's history at the sample's
            // timestamp, not from its current values. This is null when there is no analyzer.
            var analyzerHistory = analyzer?.GetHistoryAtEvent(sample.Timestamp);

            var row = new CustomRow();

            // Every column goes through this helper. In the header row it adds the label as
            // header-styled text and ignores the value. Otherwise it adds the value with its
            // declared cell type.
            void AddData(string header, object value, CellDataType dataType)
            {
                if (isHeader)
                {
                    row.Add(header, CellStyle.Header, CellDataType.Text);
                }
                else
                {
                    row.Add(value, CellStyle.Default, dataType);
                }
            }

            if (disp.SampleName)
            {
                AddData(DsResources.SampleName, vial.SampleName, CellDataType.Text);
            }

            if (disp.LotNumber)
            {
                AddData(DsResources.LotNumber, vial.LotNumber.FallbackIfNull(), CellDataType.Text);
            }

            if (disp.SampleType)
            {
                AddData(DsResources.SampleType, vial.SampleTypeEnum.GetName(), CellDataType.Text);
            }

            if (disp.SampleResultMode)
            {
                // Reads VialModeId from sample.VialResult rather than from vial, so a sample with
                // no vial result passes null to SampleMode.
                AddData(DsResources.SampleMode, (sample.VialResult?.VialModeId).SampleMode(), CellDataType.Text);
            }

            // Rep number and timestamp are always exported, whatever the display settings.
            AddData(DsResources.RepNumber, sample.RepeatNum.FallbackIfNull(), CellDataType.Integer);

            if (disp.RejectedReps)
            {
                // Only IsReject == true is marked with X. False or null gives an empty cell.
                AddData(DsResources.Rejected, sample.IsReject == true ? "X" : "", CellDataType.Text);
            }

            AddData(DsResources.DataHistory_Timestamp, DateFormatter.ToTimestamp(sample.Timestamp), CellDataType.DateTime);

            if (disp.Toc)
            {
                AddData(DsResources.Export_Toc, NumberFormat.TocLod(sample.TOC, analyzerType, flags), CellDataType.Double);
            }

            if (disp.Ic)
            {
                AddData(DsResources.Export_Ic, NumberFormat.IC(sample.IC), CellDataType.Double);
            }

            if (disp.Tc)
            {
                AddData(DsResources.Export_Tc, NumberFormat.TC(sample.TC), CellDataType.Double);
            }

            if (disp.RCond)
            {
                AddData(DsResources.Export_rCond, NumberFormat.RCondLod(sample.RCond, analyzerType, flags), CellDataType.Double);
            }

            if (disp.Res)
            {
                AddData(DsResources.Export_Res, NumberFormat.Res(sample.Res), CellDataType.Double);
            }

            if (disp.Temp)
            {
                AddData(DsResources.Export_Temp, NumberFormat.Temperature(sample.Temp), CellDataType.Double);
            }

            if (disp.TCond)
            {
                AddData(DsResources.Export_tCond, NumberFormat.TCondLod(sample.TCond, analyzerType, flags), CellDataType.Double);
            }

            if (disp.TRes)
            {
                AddData(DsResources.Export_tRes, NumberFormat.Res(sample.TRes), CellDataType.Double);
            }

            if (disp.SampleResultProtocol)
            {
                AddData(DsResources.ProtocolName, (protocol?.Name).FallbackIfNull(), CellDataType.Text);
            }

            if (disp.AnalyzerName)
            {
                AddData(DsResources.AnalyzerName, (analyzer?.AnalyzerName).FallbackIfNull(), CellDataType.Text);
            }

            if (disp.AnalyzerType)
            {
                AddData(DsResources.AnalyzerType, (analyzer?.AnalyzerTypeEnum ?? AnalyzerType.None).GetName(), CellDataType.Text);
            }

            if (disp.AnalyzerSN)
            {
                AddData(DsResources.AnalyzerSerialNumber, analyzer?.SerialNumber, CellDataType.Text);
            }

            if (disp.Location)
            {
                AddData(DsResources.Location, analyzerHistory?.Location?.Description, CellDataType.Text);
            }

            if (disp.Site)
            {
                AddData(DsResources.Site, analyzerHistory?.Site?.Description, CellDataType.Text);
            }

            if (disp.Region)
            {
                AddData(DsResources.Region, analyzerHistory?.Region?.Description, CellDataType.Text);
            }

            if (disp.AcidRate)
            {
                AddData(DsResources.AcidRate, NumberFormat.FlowRate(vial.AcidFlowRate), CellDataType.Double);
            }

            if (disp.OxidRate)
            {
                AddData(DsResources.OxidRate, NumberFormat.FlowRate(vial.OxidFlowRate), CellDataType.Double);
            }

            if (disp.CondAlgorith)
            {
                // Only the Linear algorithm adds its linear coefficient, e.g. "Linear
                // (linear coefficient 2%)".
                if (vial.CondAlgorithmEnum == VialCondAlgorithm.Linear)
                {
                    string linearCoef = NumberFormat.Percent(vial.CondLinearCoefficient, true);
                    string value = $"{vial.CondAlgorithmEnum.GetName()} ({DsResources.Export_LinearCoefficient} {linearCoef})";
                    AddData(DsResources.CondAlgorithm, value, CellDataType.Text);
                }
                else
                {
                    AddData(DsResources.CondAlgorithm, vial.CondAlgorithmEnum.GetName(), CellDataType.Text);
                }
            }

            // A missing slow flush time counts as zero. For example, a fast time of 30 with no
            // slow time gives 30.
            int slowTime = vial.SlowFlushTime ?? 0;

            if (disp.FlushTime)
            {
                AddData(DsResources.FlushTime, NumberFormat.FlushTime(vial.FastFlushTime + slowTime, true), CellDataType.Integer);
            }
            return row;
        }

        /// <summary>
        /// The header row comes first, then one row per sample that is kept, then Row.Empty after
        /// the data.
        /// </summary>
        public override IEnumerator<Row> GetEnumerator()
        {
            yield return CreateRow();

            foreach (var sample in _samples)
            {
                // When the Rejected column is hidden, rows with IsReject true are skipped entirely
                // instead of being exported unmarked.
                if (!ActiveSettings.Instance.ExportDisplay.RejectedReps && sample.IsReject == true)
                {
                    continue;
                }

                yield return CreateRow(sample);
            }

            yield return Row.Empty;
        }
    }
}
