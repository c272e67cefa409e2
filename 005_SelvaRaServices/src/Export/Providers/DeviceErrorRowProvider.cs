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
    /// Yields one header row, one row per error record, then an empty row.
    /// </summary>
    public class DeviceErrorRowProvider : RowProvider
    {
        private IEnumerable<DeviceErrorHistory> _errors;

        public DeviceErrorRowProvider(IEnumerable<DeviceErrorHistory> errors)
        {
            _errors = errors;
        }

        /// <summary>
        /// A null error builds the header row from a blank DeviceErrorHistory, so every column
        /// below must also be added when data is empty.
        /// </summary>
        private Row CreateErrorRow(DeviceErrorHistory error = null)
        {
            bool isHeader = error == null;
            if (isHeader)
            {
                error = new DeviceErrorHistory();
            }

            var set = ActiveSettings.Instance;
            var disp = set.ExportDisplay;
            var analyzer = error.Analyzer;
            // Without a timestamp no history is looked up, so location, site and region cells come
            // out null.
            var analyzerHistory = error.TimeStamp.HasValue ? analyzer?.GetHistoryAtEvent(error.TimeStamp.Value) : null;
            var analyzerType = analyzer?.AnalyzerTypeEnum;

            var row = new CustomRow();

            void AddData(string header, object value, CellDataType dataType)
            {
                if (isHeader)
                {
                    row.Add(header, CellStyle.Header, CellDataType.String);
                }
                else
                {
                    row.Add(value, CellStyle.Default, dataType);
                }
            }

            AddData(DsResources.Timestamp, error.TimeStamp.ToTimestamp(), CellDataType.Date);

            if (disp.AnalyzerName)
            {
                AddData(DsResources.AnalyzerName, (analyzer?.AnalyzerName).FallbackIfNull(), CellDataType.String);
            }

            if (disp.AnalyzerType)
            {
                // A missing analyzer type falls back to the enum's default value for display.
                AddData(DsResources.AnalyzerType, analyzerType.GetValueOrDefault().GetName(), CellDataType.String);
            }

            if (disp.AnalyzerSN)
            {
                AddData(DsResources.AnalyzerSerialNumber, (analyzer?.SerialNumber).FallbackIfNull(), CellDataType.String);
            }

            AddData(DsResources.ErrorCode, error.ErrorCode, CellDataType.String);

            // Every branch adds exactly one Module cell, which keeps the columns aligned.
            if (analyzerType.HasValue)
            {
                string module;
                switch (analyzerType.Value)
                {
                    case AnalyzerType.M500:
                    case AnalyzerType.TIC:
                        // For M500 and TIC analyzers, a null module shows the DUC module name;
                        // otherwise the module is localized.
                        module = error.Module == null ? M500Resources.ErrorModule_DUC : error.Module.ToLocalized();
                        AddData(DsResources.Module, module, CellDataType.String);
                        break;
                    default:
                        AddData(DsResources.Module, error.Module.FallbackIfNull(), CellDataType.String);
                        break;
                }
            }
            else
            {
                AddData(DsResources.Module, error.Module.FallbackIfNull(), CellDataType.String);
            }

            AddData(DsResources.Severity, error.Severity.FallbackIfNull(), CellDataType.String);
            AddData(DsResources.ProtocolMode, error.ProtocolMode.FallbackIfNull(), CellDataType.String);
            AddData(DsResources.AcknowledgedDate, error.AcknowledgedDate.ToTimestamp(), CellDataType.Date);

            // The AcknowledgedBy column depends on the global DataGuard setting, not on the export
            // display settings.
            if (set.IsDataGuardEnabled)
            {
                AddData(DsResources.AcknowledgedBy, error.AcknowledgedBy.FallbackIfNull(), CellDataType.String);
            }

            if (disp.Location)
            {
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

            // The debug setting adds four columns at once: instance, task, file and line.
            if (disp.ErrorDebug)
            {
                AddData(DsResources.InstanceId, error.InstanceId.FallbackIfNull(), CellDataType.String);
                AddData(DsResources.Task, error.TaskName.FallbackIfNull(), CellDataType.String);
                AddData(DsResources.File, error.FileName.FallbackIfNull(), CellDataType.String);
                AddData(DsResources.Line, error.LineNumber.FallbackIfNull(), CellDataType.String);
            }

            return row;
        }

        public override IEnumerator<Row> GetEnumerator()
        {
            yield return CreateErrorRow();

            foreach (var error in _errors)
            {
                yield return CreateErrorRow(error);
            }

            yield return Row.Empty;
        }
    }
}
