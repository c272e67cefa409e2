/*
 * Turns application audit records into export rows: a header row, one row per audit, then
 * Row.Empty. Header and data rows are built by the same AddData sequence, so column order always
 * matches. A null audit means the header, and _showAnalyzer decides whether the analyzer serial
 * number column appears.
 */
using System.Collections.Generic;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Services.Export.Providers
{
    public class AppAuditRowProvider : RowProvider
    {
        private IEnumerable<AppAudit> _audits;
        private bool _showAnalyzer;

        public AppAuditRowProvider(IEnumerable<AppAudit> audits, bool showAnalyzer)
        {
            _audits = audits;
            _showAnalyzer = showAnalyzer;
        }

        /// <summary>
        /// For the header, a blank AppAudit lets the value expressions evaluate, but AddData keeps
        /// only the labels.
        /// </summary>
        private Row CreateAuditRow(AppAudit audit = null)
        {
            bool isHeader = audit == null;
            if (isHeader) audit = new AppAudit();

            string strAction = string.Empty;
            // The event name is looked up in DpAuditEvent for DataPro2 entries and in DsAuditEvent
            // for SelvaRa entries; any other app type shows the raw ActionId number.
            switch ((AppType)audit.AppTypeId)
            {
                case AppType.DataPro2:
                    strAction = EnumNames.GetName((DpAuditEvent)audit.ActionId);
                    break;
                case AppType.SelvaRa:
                    strAction = EnumNames.GetName((DsAuditEvent)audit.ActionId);
                    break;
                default:
                    strAction = audit.ActionId.ToString();
                    break;
            }

            CustomRow row = new CustomRow();

            // In a header row every cell is a Text cell in Header style holding the label;
            // otherwise the cell holds value with the given data type.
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
            // The timestamp is passed as a formatted string but typed DateTime, so
            // ExcelExportService parses it back into a date when it can.
            AddData(DsResources.Timestamp, DateFormatter.ToTimestamp(audit.Timestamp, "---"), CellDataType.DateTime);
            if (_showAnalyzer)
            {
                AddData(DsResources.AnalyzerSerialNumber, StringFormat.FallbackIfNull(audit.AnalyzerSN, "---"), CellDataType.Text);
            }

            // The numeric ActionId is typed Text, so Excel writes it as text under the "@" format.
            AddData(DsResources.Audit_EventCode, audit.ActionId, CellDataType.Text);
            AddData(DsResources.Audit_Event, strAction, CellDataType.Text);
            AddData(DsResources.Details, StringFormat.FallbackIfNull(audit.Details, "---"), CellDataType.Text);
            AddData(DsResources.Audit_OldValue, StringFormat.FallbackIfNull(audit.OldValue, "---"), CellDataType.Text);
            AddData(DsResources.Audit_NewValue, StringFormat.FallbackIfNull(audit.NewValue, "---"), CellDataType.Text);
            AddData(DsResources.Signature, audit.FullName, CellDataType.Text);
            AddData(DsResources.Comments, StringFormat.FallbackIfNull(audit.Comments, "---"), CellDataType.Text);

            return row;
        }
        /// <summary>
        /// Runs lazily and enumerates _audits again each time the provider is enumerated.
        /// </summary>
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
