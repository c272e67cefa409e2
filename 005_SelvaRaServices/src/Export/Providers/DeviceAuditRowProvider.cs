/*
 * Builds export rows for device audit entries: a header row, one row per audit in input order,
 * then an empty row. Header and data rows share one builder, so their columns line up. Nine
 * columns are always present, and only location, site and region depend on the export display
 * settings. No audit entries are filtered out.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using System;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Providers
{
    public class DeviceAuditRowProvider : RowProvider
    {
        private IEnumerable<DeviceAudit> _audits;

        public DeviceAuditRowProvider(IEnumerable<DeviceAudit> audits)
        {
            _audits = audits;
        }

        /// <summary>
        /// A null audit produces the header row. A blank DeviceAudit is created so the reads below
        /// need no null checks.
        /// </summary>
        private Row CreateAuditRow(DeviceAudit audit = null)
        {
            bool isHeader = audit == null;
            if (isHeader)
            {
                audit = new DeviceAudit();
            }

            var disp = ActiveSettings.Instance.ExportDisplay;
            var analyzer = audit.Analyzer;
            var ts = audit.TimeStamp;
            // The analyzer's history at the audit time supplies location, site and region as they
            // were when the event happened.
            var analyzerHistory = analyzer?.GetHistoryAtEvent(ts);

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

            var analyzerType = audit.Analyzer?.AnalyzerTypeEnum ?? AnalyzerType.None;
            // The event text depends on the analyzer type together with the action id. The raw id
            // is still exported in its own column.
            var name = StringFormat.GetAuditName(analyzerType, audit.ActionId);

            AddData(DsResources.Timestamp, DateFormatter.ToTimestamp(audit.TimeStamp), CellDataType.DateTime);
            AddData(DsResources.AnalyzerName, (audit.Analyzer?.AnalyzerName).FallbackIfNull(), CellDataType.Text);
            AddData(DsResources.AnalyzerType, analyzerType.GetName(), CellDataType.Text);
            AddData(DsResources.AnalyzerSerialNumber, (audit.Analyzer?.SerialNumber).FallbackIfNull(), CellDataType.Text);
            AddData(DsResources.EventId, audit.ActionId, CellDataType.Text);
            AddData(DsResources.Event, name, CellDataType.Text);
            AddData(DsResources.OperatorName, audit.FullName, CellDataType.Text);
            AddData(DsResources.Audit_OldValue, audit.OldValue.FallbackIfNull(), CellDataType.Text);
            AddData(DsResources.Audit_NewValue, audit.NewValue.FallbackIfNull(), CellDataType.Text);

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

            return row;
        }

        public override IEnumerator<Row> GetEnumerator()
        {
            yield return CreateAuditRow();

            foreach (var audit in _audits)
            {
                yield return CreateAuditRow(audit);
            }

            yield return Row.Empty;
        }
    }
}
