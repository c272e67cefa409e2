/*
 * Builds export rows for an audit trail report. The report type picks either device audits or
 * application audits from the report items. Each audit section has a header row, one row per
 * audit, then Row.Empty, and a signatures section follows. A report type other than Device,
 * SelvaRa or DataPro2 leaves both audit sequences null, so only the signatures section is
 * produced. The Row methods treat a null argument as a request for the header row.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Services.Export.Providers
{
    public class AuditReportRowProvider : RowProvider
    {
        private AuditTrailReport _report;
        private IEnumerable<AppAudit> _appAudits;
        private IEnumerable<DeviceAudit> _deviceAudits;
        private AuditReportType _type;

        public AuditReportRowProvider(AuditTrailReport auditReport)
        {
            // The report type must be read before the switch, because it decides which audit
            // sequence is filled; the other stays null.
            _type = (AuditReportType)auditReport.ReportTypeId;
            _report = auditReport;

            switch (_type)
            {
                case AuditReportType.Device:
                    // Select is lazy, so the report items are read when GetEnumerator runs, not
                    // here.
                    _deviceAudits = auditReport.AuditTrailReportItems.Select(p => p.DeviceAudit);
                    break;

                case AuditReportType.SelvaRa:
                case AuditReportType.DataPro2:
                    _appAudits = auditReport.AuditTrailReportItems.Select(p => p.AppAudit);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Same columns as an application audit export without the analyzer column; a null audit
        /// yields the header labels.
        /// </summary>
        private Row CreateAppAuditRow(AppAudit audit = null)
        {
            bool isHeader = audit == null;
            if (isHeader) audit = new AppAudit();

            string strAction = string.Empty;
            // DataPro2 entries are named from DpAuditEvent and SelvaRa entries from DsAuditEvent;
            // any other app type shows the raw ActionId.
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
            AddData(DsResources.Timestamp, DateFormatter.ToTimestamp(audit.Timestamp, "---"), CellDataType.DateTime);
            AddData(DsResources.Audit_EventCode, audit.ActionId, CellDataType.Text);
            AddData(DsResources.Audit_Event, strAction, CellDataType.Text);
            AddData(DsResources.Details, StringFormat.FallbackIfNull(audit.Details, "---"), CellDataType.Text);
            AddData(DsResources.Audit_OldValue, StringFormat.FallbackIfNull(audit.OldValue, "---"), CellDataType.Text);
            AddData(DsResources.Audit_NewValue, StringFormat.FallbackIfNull(audit.NewValue, "---"), CellDataType.Text);
            AddData(DsResources.Signature, audit.FullName, CellDataType.Text);
            AddData(DsResources.Comments, StringFormat.FallbackIfNull(audit.Comments, "---"), CellDataType.Text);

            return row;
        }

        private Row CreateDeviceAuditRow(DeviceAudit audit = null)
        {
            bool isHeader = audit == null;
            if (isHeader) audit = new DeviceAudit();

            var displaySettings = ActiveSettings.Instance.ExportDisplay;

            // If there is no analyzer, the type becomes AnalyzerType.None and the history is null;
            // the ?. chains let such rows, including the blank header instance, be built.
            AnalyzerType analyzerType = audit.Analyzer?.AnalyzerTypeEnum ?? AnalyzerType.None;
            // Location, site and region come from the analyzer's history at the time of the event,
            // not from its current values.
            var analyzerHistory = audit.Analyzer?.GetHistoryAtEvent(audit.TimeStamp);

            CustomRow row = new CustomRow();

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
            AddData(DsResources.Timestamp, DateFormatter.ToTimestamp(audit.TimeStamp, "---"), CellDataType.DateTime);
            AddData(DsResources.AnalyzerName, StringFormat.FallbackIfNull(audit.Analyzer?.AnalyzerName, "---"), CellDataType.Text);
            AddData(DsResources.AnalyzerType, EnumNames.GetName(analyzerType), CellDataType.Text);
            AddData(DsResources.AnalyzerSerialNumber, StringFormat.FallbackIfNull(audit.Analyzer?.SerialNumber, "---"), CellDataType.Text);
            
            // The event name depends on the analyzer type, because the same ActionId is resolved
            // per AnalyzerType.
            string eventName = StringFormat.GetAuditName(analyzerType, audit.ActionId);
            AddData(DsResources.EventId, audit.ActionId, CellDataType.Text);
            AddData(DsResources.Event, eventName, CellDataType.Text);
            AddData(DsResources.OperatorName, audit.FullName, CellDataType.Text);
            AddData(DsResources.Audit_OldValue, StringFormat.FallbackIfNull(audit.OldValue, "---"), CellDataType.Text);
            AddData(DsResources.Audit_NewValue, StringFormat.FallbackIfNull(audit.NewValue, "---"), CellDataType.Text);

            // Display Settings Items
            if (displaySettings.Location)
            {
                AddData(DsResources.Location, analyzerHistory?.Location?.Description, CellDataType.Text);
            }

            if (displaySettings.Site)
            {
                AddData(DsResources.Site, analyzerHistory?.Site?.Description, CellDataType.Text);
            }

            if (displaySettings.Region)
            {
                AddData(DsResources.Region, analyzerHistory?.Region?.Description, CellDataType.Text);
            }

            return row;
        }

        /// <summary>
        /// Produces a single-cell "Signatures" title row, then a column header row, then one row
        /// per signature. The list is built eagerly when the method runs.
        /// </summary>
        private IEnumerable<Row> CreateSignatureRows()
        {
            var rows = new List<Row>()
            {
                new CustomRow() { new Cell(DsResources.Signatures, CellStyle.Header, CellDataType.Text) },
                CreateSignatureRow()
            };

            foreach (var sig in _report.Signatures)
            {
                rows.Add(CreateSignatureRow(sig));
            }

            return rows;
        }
        
        /// <summary>
        /// For the header, item is null, so each item?.X is null, but AddData uses only the labels.
        /// </summary>
        private Row CreateSignatureRow(Signature item = null)
        {
            bool isHeader = item == null;
            CustomRow row = new CustomRow();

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

            // The timestamp is typed Text, so no date conversion is applied.
            AddData(DsResources.Timestamp, item?.Timestamp, CellDataType.Text);
            AddData(DsResources.Signature, item?.FullName, CellDataType.Text);
            AddData(DsResources.Signature_Reason, item?.Reason, CellDataType.Text);
            // A missing comment shows Export_NoComment when FillBlankCommentLine is set and is
            // left blank otherwise.
            string filler = ActiveSettings.Instance.FillBlankCommentLine ? DsResources.Export_NoComment : string.Empty;
            AddData(DsResources.Comments, item?.Comment ?? filler, CellDataType.Text);

            return row;
        }

        /// <summary>
        /// For example, a Device report with two audits and one signature yields eight rows:
        /// header, two audit rows, an empty row, "Signatures", the signature header, one signature
        /// row, and a final empty row.
        /// </summary>
        public override IEnumerator<Row> GetEnumerator()
        {
            switch (_type)
            {
                case AuditReportType.Device:
                    yield return CreateDeviceAuditRow();
                    foreach (var audit in _deviceAudits)
                    {
                        yield return CreateDeviceAuditRow(audit);
                    }
                    yield return Row.Empty;

                    break;

                case AuditReportType.SelvaRa:
                case AuditReportType.DataPro2:
                    yield return CreateAppAuditRow();
                    foreach (var audit in _appAudits)
                    {
                        yield return CreateAppAuditRow(audit);
                    }
                    yield return Row.Empty;

                    break;

                default:
                    break;
            }

            foreach (var row in CreateSignatureRows())
            {
                yield return row;
            }

            yield return Row.Empty;
        }
    }
}
