/*
 * Flattens one audit record into display strings for an audit list. The timestamp is formatted,
 * and the action id is kept as numeric text. The event name is looked up in the enum that matches
 * the record's app type.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRaAudit = SelvaRa.Objects.Data.AppAudit;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class AppAuditEntryVM
    {
        public AppAuditEntryVM(SelvaRaAudit audit)
        {
            AppAuditId = audit.AppAuditId;
            Date = DateFormatter.ToTimestamp(audit.Timestamp, "---");
            EventCode = audit.ActionId.ToString();
            // The same action id maps to a different event enum for each app type, and any other
            // app type leaves Event null.
            switch ((AppType)audit.AppTypeId)
            {
                case AppType.DataPro2:
                    Event = EnumNames.GetName((DpAuditEvent)audit.ActionId);
                    break;
                case AppType.SelvaRa:
                    Event = EnumNames.GetName((DsAuditEvent)audit.ActionId);
                    break;
            }
            Signature = audit.FullName;
            OldValue = audit.OldValue;
            NewValue = audit.NewValue;
            Details = audit.Details;
            Comments = audit.Comments;
            Reviewed = audit.Reviewed;
        }

        public int AppAuditId { get; }
        public string Date { get; }
        public string EventCode { get; }
        public string Event { get; }
        public string Signature { get; }
        public string OldValue { get; }
        public string NewValue { get; }
        public string Details { get; }
        public string Comments { get; }
        public bool Reviewed { get; }
    }
}
