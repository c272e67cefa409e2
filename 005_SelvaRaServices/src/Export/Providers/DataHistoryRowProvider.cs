using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Providers
{
    /// <summary>
    /// Yields one header row, then one row per sample, then an empty row; the header and data rows
    /// must list the same columns in the same order.
    /// </summary>
    public class DataHistoryRowProvider : RowProvider
    {
        private IEnumerable<SampleResult> _samples;

        public DataHistoryRowProvider(IEnumerable<SampleResult> samples)
        {
            _samples = samples;
        }

        /// <summary>
        /// A null sample builds the header row. A blank SampleResult is made so the shared code
        /// below can run, and only the header texts are used.
        /// </summary>
        private Row CreateRow(SampleResult sample = null)
        {
            bool isHeader = sample == null;
            if (isHeader)
            {
                sample = new SampleResult();
            }

            var flags = (LodDataType)sample.LimitFlags;
            var disp = ActiveSettings.Instance.ExportDisplay;
            var vial = sample.VialResult ?? new VialResult();
            var protocol = vial.ProtocolResult;
            var analyzer = vial.Analyzer;
            var analyzerType = analyzer?.AnalyzerTypeEnum ?? AnalyzerType.NotDefined;
            var analyzerHistory = analyzer?.GetHistoryAtEvent(sample.Timestamp);

            var row = new CustomRow();

            // Every column goes through here, so the header and each data row always stay the same
            // width for one set of display settings.
            void AddData(string header, object value, CellDataType dataType)
            {
                if (isHeader)
                {
                    // Header cells are always typed as strings, whatever the column's data type.
                    row.Add(header, CellStyle.Header, CellDataType.String);
                }
                else
                {
                    row.Add(value, CellStyle.Default, dataType);
                }
            }

            if (disp.SampleName)
            {
                AddData(DsResources.SampleName, vial.SampleName, CellDataType.String);
            }

            if (disp.LotNumber)
            {
                AddData(DsResources.LotNumber, vial.LotNumber.FallbackIfNull(), CellDataType.String);
            }

            if (disp.SampleType)
            {
                AddData(DsResources.SampleType, vial.SampleTypeEnum.GetName(), CellDataType.String);
            }

            if (disp.SampleResultMode)
            {
                AddData(DsResources.SampleMode, (sample.VialResult?.VialModeId).SampleMode(), CellDataType.String);
            }

            // Repeat number and timestamp have no display flag, so they are always exported.
            AddData(DsResources.RepNumber, sample.RepeatNum.FallbackIfNull(), CellDataType.Int);

            if (disp.RejectedReps)
            {
                AddData(DsResources.Rejected, sample.IsReject == true ? "X" : "", CellDataType.String);
            }

            AddData(DsResources.DataHistory_Timestamp, sample.Timestamp.ToTimestamp(), CellDataType.Date);

            if (disp.Toc)
            {
                // The analyzer type and limit flags decide how TOC is formatted; a sample without
                // an analyzer is formatted as NotDefined.
                AddData(DsResources.Export_Toc, NumberFormat.TocLod(sample.TOC, analyzerType, flags), CellDataType.Number);
            }

            if (disp.Ic)
            {
                AddData(DsResources.Export_Ic, NumberFormat.IC(sample.IC), CellDataType.Number);
            }

            if (disp.Tc)
            {
                AddData(DsResources.Export_Tc, NumberFormat.TC(sample.TC), CellDataType.Number);
            }

            if (disp.RCond)
            {
                AddData(DsResources.Export_rCond, NumberFormat.RCondLod(sample.RCond, analyzerType, flags), CellDataType.Number);
            }

            if (disp.Res)
            {
                AddData(DsResources.Export_Res, NumberFormat.Res(sample.Res), CellDataType.Number);
            }

            if (disp.Temp)
            {
                AddData(DsResources.Export_Temp, NumberFormat.Temperature(sample.Temp), CellDataType.Number);
            }

            if (disp.TCond)
            {
                AddData(DsResources.Export_tCond, NumberFormat.TCondLod(sample.TCond, analyzerType, flags), CellDataType.Number);
            }

            if (disp.TRes)
            {
                AddData(DsResources.Export_tRes, NumberFormat.Res(sample.TRes), CellDataType.Number);
            }

            if (disp.SampleResultProtocol)
            {
                AddData(DsResources.ProtocolName, (protocol?.Name).FallbackIfNull(), CellDataType.String);
            }

            if (disp.AnalyzerName)
            {
                AddData(DsResources.AnalyzerName, (analyzer?.AnalyzerName).FallbackIfNull(), CellDataType.String);
            }

            if (disp.AnalyzerType)
            {
                AddData(DsResources.AnalyzerType, (analyzer?.AnalyzerTypeEnum ?? AnalyzerType.NotDefined).GetName(), CellDataType.String);
            }

            if (disp.AnalyzerSN)
            {
                AddData(DsResources.AnalyzerSerialNumber, analyzer?.SerialNumber, CellDataType.String);
            }

            if (disp.Location)
            {
                // Location is read without a null check, unlike Site and Region, so a history
                // entry with no Location throws here.
                AddData(DsResources.Location, analyzerHistory?.Location.Description, CellDataType.String);
            }

            if (disp.Site)
            {
                AddData(DsResources.Site, analyzerHistory?.Site?.Description, CellDataType.String);
            }

            if (disp.Region)
            {
                AddData(DsResources.Region, analyzerHistory?.Region?.Description, CellDataType.String);
            }

            if (disp.AcidRate)
            {
                AddData(DsResources.AcidRate, NumberFormat.FlowRate(vial.AcidFlowRate), CellDataType.Number);
            }

            if (disp.OxidRate)
            {
                AddData(DsResources.OxidRate, NumberFormat.FlowRate(vial.OxidFlowRate), CellDataType.Number);
            }

            if (disp.CondAlgorith)
            {
                // Only the TCondPhaseI algorithm adds its linear coefficient, e.g. "TCondPhaseI
                // (linear coefficient 2%)".
                if (vial.CondAlgorithmEnum == VialCondAlgorithm.TCondPhaseI)
                {
                    string linearCoef = NumberFormat.Percent(vial.CondLinearCoefficient, true);
                    string value = $"{vial.CondAlgorithmEnum.GetName()} ({DsResources.Export_LinearCoefficient} {linearCoef})";
                    AddData(DsResources.CondAlgorithm, value, CellDataType.String);
                }
                else
                {
                    AddData(DsResources.CondAlgorithm, vial.CondAlgorithmEnum.GetName(), CellDataType.String);
                }
            }

            // A missing slow flush time counts as zero. If FastFlushTime is null, the sum is null
            // whatever slowTime is.
            int slowTime = vial.SlowFlushTime ?? 0;

            if (disp.FlushTime)
            {
                AddData(DsResources.FlushTime, NumberFormat.FlushTime(vial.FastFlushTime + slowTime, true), CellDataType.Int);
            }
            return row;
        }

        public override IEnumerator<Row> GetEnumerator()
        {
            yield return CreateRow();

            foreach (var sample in _samples)
            {
                // The display settings are read again for every sample, so the filter uses the
                // settings current at that moment.
                if (!ActiveSettings.Instance.ExportDisplay.RejectedReps && sample.IsReject == true)
                {
                    continue;
                }

                yield return CreateRow(sample);
            }

            // A trailing empty row is yielded after the data.
            yield return Row.Empty;
        }
    }
}
