/*
 * Builds export rows for device error history: a header row, one row per error, then an empty row.
 * One builder serves both header and data rows, so both go through the same checks and their
 * columns stay aligned. Most optional columns follow the export display settings, but the
 * acknowledged-by column follows whether DataGuard is enabled. For M500 and M500e analyzers the
 * module text is localized.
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
    public class DeviceErrorRowProvider : RowProvider
    {
        private IEnumerable<DeviceErrorHistory> _errors;

        public DeviceErrorRowProvider(IEnumerable<DeviceErrorHistory> errors)
        {
            _errors = errors;
        }

        /// <summary>
        /// A null error gives the header row. A blank DeviceErrorHistory is created so the property
        /// reads below need no null checks.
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
            // TimeStamp is nullable here. Without it no history lookup is made, and the location,
            // site and region cells stay null.
            var analyzerHistory = error.TimeStamp.HasValue ? analyzer?.GetHistoryAtEvent(error.TimeStamp.Value) : null;
            // This is kept nullable, and null means there is no analyzer. A null value sends the
            // code to the plain module column below, and through GetValueOrDefault the type column
            // shows the name of the enum's default value.
            var analyzerType = analyzer?.AnalyzerTypeEnum;

            var row = new CustomRow();

            // Adds the header label in the header row, and otherwise the value with its cell type.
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

            AddData(DsResources.Timestamp, DateFormatter.ToTimestamp(error.TimeStamp), CellDataType.DateTime);

            if (disp.AnalyzerName)
            {
                AddData(DsResources.AnalyzerName, (analyzer?.AnalyzerName).FallbackIfNull(), CellDataType.Text);
            }

            if (disp.AnalyzerType)
            {
                AddData(DsResources.AnalyzerType, analyzerType.GetValueOrDefault().GetName(), CellDataType.Text);
            }

            if (disp.AnalyzerSN)
            {
                AddData(DsResources.AnalyzerSerialNumber, (analyzer?.SerialNumber).FallbackIfNull(), CellDataType.Text);
            }

            AddData(DsResources.ErrorCode, error.ErrorCode, CellDataType.Text);

            // The header row has no analyzer, so it takes the else branch. Every branch adds
            // exactly one Module cell, which keeps the header and data columns aligned.
            if (analyzerType.HasValue)
            {
                string module;
                switch (analyzerType.Value)
                {
                    case AnalyzerType.M500:
                    case AnalyzerType.M500e:
                        // For the M500 types, a null module is shown as
                        // M500Resources.ErrorModule_DUC. Any other module is shown in its
                        // localized form.
                        module = error.Module == null ? M500Resources.ErrorModule_DUC : error.Module.ToLocalized();
                        AddData(DsResources.Module, module, CellDataType.Text);
                        break;
                    default:
                        AddData(DsResources.Module, error.Module.FallbackIfNull(), CellDataType.Text);
                        break;
                }
            }
            else
            {
                AddData(DsResources.Module, error.Module.FallbackIfNull(), CellDataType.Text);
            }

            AddData(DsResources.Severity, error.Severity.FallbackIfNull(), CellDataType.Text);
            AddData(DsResources.ProtocolMode, error.ProtocolMode.FallbackIfNull(), CellDataType.Text);
            AddData(DsResources.AcknowledgedDate, DateFormatter.ToTimestamp(error.AcknowledgedDate), CellDataType.DateTime);

            // This column depends on the DataGuard setting, not on the export display flags.
            if (set.IsDataGuardEnabled)
            {
                AddData(DsResources.AcknowledgedBy, error.AcknowledgedBy.FallbackIfNull(), CellDataType.Text);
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

            // The four debug columns (instance, task, file and line) are added or left out
            // together.
            if (disp.ErrorDebug)
            {
                AddData(DsResources.InstanceId, error.InstanceId.FallbackIfNull(), CellDataType.Text);
                AddData(DsResources.Task, error.TaskName.FallbackIfNull(), CellDataType.Text);
                AddData(DsResources.File, error.FileName.FallbackIfNull(), CellDataType.Text);
                AddData(DsResources.Line, error.LineNumber.FallbackIfNull(), CellDataType.Text);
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
