using System.Collections.Generic;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks to save an audit trail report: analyzer audits for a Device report, application
    /// audits otherwise.
    /// </summary>
    public class CreateAuditReportDialogEventArgs : DialogEventArgs
    {
        public CreateAuditReportDialogEventArgs(short auditCount, IEnumerable<string> filters, AuditReportType reportType,
            IEnumerable<AppAudit> appAudits, IEnumerable<DeviceAudit> deviceAudits) : base(true)
        {
            AuditCount = auditCount;
            Filters = filters;
            ReportType = reportType;
            AppAudits = appAudits;
            DeviceAudits = deviceAudits;
        }

        public short AuditCount { get; }
        public IEnumerable<string> Filters { get; }
        public AuditReportType ReportType { get; }
        public IEnumerable<AppAudit> AppAudits { get; }
        public IEnumerable<DeviceAudit> DeviceAudits { get; }
    }
}
