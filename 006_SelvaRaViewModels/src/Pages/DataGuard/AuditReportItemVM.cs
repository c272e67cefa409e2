using SelvaRa.Library;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Formatting;
using AppType = SelvaRa.Objects.Data.Constants.AppType;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    /// <summary>
    /// A display row for one audit-trail entry, built from either an application audit or a device
    /// audit.
    /// </summary>
    public class AuditReportItemVM : Notifier
    {
        /// <summary>
        /// AppAudit is checked first, so if both are set, the device fields are ignored. If neither
        /// is set, every property stays null.
        /// </summary>
        public AuditReportItemVM(AuditTrailReportItem auditItem)
        {
            if (auditItem.AppAudit != null)
            {
                var audit = auditItem.AppAudit;

                Date = DateFormatter.ToTimestamp(audit.Timestamp, "---");
                EventCode = audit.ActionId.ToString();

                // Only DataPro and SelvaRa app types have an event-name mapping. Any other
                // AppTypeId leaves Event null while EventCode still shows the raw id.
                switch ((AppType)audit.AppTypeId)
                {
                    case AppType.DataPro2:
                        Event = EnumNames.GetName((DpAuditEvent)audit.ActionId);
                        break;
                    case AppType.SelvaRa:
                        Event = EnumNames.GetName((DsAuditEvent)audit.ActionId);
                        break;
                }

                // Signature, Details and Comments are copied as they are, with no placeholder, so
                // they can be null or empty.
                Signature = audit.FullName;
                OldValue = StringFormat.FallbackIfNull(audit.OldValue, "---");
                NewValue = StringFormat.FallbackIfNull(audit.NewValue, "---");
                Details = audit.Details;
                Comments = audit.Comments;
            }
            else if (auditItem.DeviceAudit != null)
            {
                var audit = auditItem.DeviceAudit;
                var device = audit.Analyzer;
                // The analyzer type is read once because it selects both the type column and the
                // audit event name table.
                var type = device.AnalyzerTypeEnum;

                Date = DateFormatter.ToTimestamp(audit.TimeStamp, "---");

                AnalyzerName = device.AnalyzerName;
                AnalyzerType = EnumNames.GetName(type);
                AnalyzerSN = device.SerialNumber;

                Signature = audit.FullName;
                OldValue = StringFormat.FallbackIfNull(audit.OldValue, "---");
                NewValue = StringFormat.FallbackIfNull(audit.NewValue, "---");

                // Placement is looked up at the audit time, matching the sample view, so rows show
                // the device's site when the change happened.
                var history = device.GetHistoryAtEvent(audit.TimeStamp);

                Region = StringFormat.FallbackIfNull(history?.Region?.Description, "---");
                Site = StringFormat.FallbackIfNull(history?.Site?.Description, "---");
                Location = StringFormat.FallbackIfNull(history?.Location?.Description, "---");

                EventCode = audit.ActionId.ToString();
                // Device event names depend on the analyzer type, since the same ActionId can mean
                // different events on different device types.
                Event = StringFormat.GetAuditName(type, audit.ActionId); 
            }
        }

        /// <summary>
        /// Formatted timestamp.
        /// </summary>
        public string Date { get; }

        /// <summary>
        /// Analyzer name.
        /// </summary>
        public string AnalyzerName { get; }

        /// <summary>
        /// String representation of the AnalyzerType enum.
        /// </summary>
        public string AnalyzerType { get; }

        /// <summary>
        /// Device serial number.
        /// </summary>
        public string AnalyzerSN { get; }

        /// <summary>
        /// Event code corresponding to the affected table.
        /// </summary>
        public string EventCode { get; }

        /// <summary>
        /// Display name of the audit event.
        /// </summary>
        public string Event { get; }

        /// <summary>
        /// The user who performed the change.
        /// </summary>
        public string Signature { get; }

        /// <summary>
        /// The old value of the table field. Empty if new row.
        /// </summary>
        public string OldValue { get; }

        /// <summary>
        /// New value of the table field. Empty if row was deleted.
        /// </summary>
        public string NewValue { get; }

        /// <summary>
        /// Region description.
        /// </summary>
        public string Region { get; }

        /// <summary>
        /// Site description.
        /// </summary>
        public string Site { get; }

        /// <summary>
        /// Location description.
        /// </summary>
        public string Location { get; }

        /// <summary>
        /// Additional formatted comment.
        /// </summary>
        public string Details { get; }

        /// <summary>
        /// Comment provided by the user.
        /// </summary>
        public string Comments { get; }

    }
}
