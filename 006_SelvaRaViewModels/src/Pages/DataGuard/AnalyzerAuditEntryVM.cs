using SelvaRa.Library;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    /// <summary>
    /// A ViewModel for a <see cref="DeviceAudit"/> entry.
    /// </summary>
    public class AnalyzerAuditEntryVM : Notifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyzerAuditEntryVM"/> class.
        /// </summary>
        /// <param name="audit">The audit trail.</param>
        public AnalyzerAuditEntryVM(DeviceAudit audit)
        {
            DeviceAuditID = audit.DeviceAuditId;

            // The audit must carry its analyzer; a null analyzer would throw here.
            var analyzer = audit.Analyzer;
            var infoType = analyzer.AnalyzerTypeEnum;

            // Missing values show as "---" so the grid never shows empty cells.
            Date = DateFormatter.ToTimestamp(audit.TimeStamp, "---");
            AnalyzerName = analyzer.AnalyzerName;
            AnalyzerType = EnumNames.GetName(infoType);
            AnalyzerSN = analyzer.SerialNumber;
            Signature = audit.FullName;
            OldValue = audit.OldValue.FallbackIfNull("---");
            NewValue = audit.NewValue.FallbackIfNull("---");

            // Region, site and location come from the analyzer's history at the event time, not
            // its current placement, so past entries keep the location they had then.
            var snapshot = analyzer.GetHistoryAtEvent(audit.TimeStamp);

            Region = (snapshot?.Region?.Description).FallbackIfNull("---");
            Site = (snapshot?.Site?.Description).FallbackIfNull("---");
            // Like Region and Site, a snapshot with a null Location falls back rather than
            // throwing.
            Location = (snapshot?.Location?.Description).FallbackIfNull("---");

            // Event Code
            EventCode = audit.ActionId.ToString();

            // Event
            Event = StringFormat.GetAuditName(infoType, audit.ActionId);

            Reviewed = audit.Reviewed;
        }

        /// <summary>
        /// The unique SQL key id.
        /// </summary>
        public int DeviceAuditID { get; }

        /// <summary>
        /// The timestamp when the event occurred.
        /// </summary>
        public string Date { get; }

        /// <summary>
        /// The name of the analyzer.
        /// </summary>
        public string AnalyzerName { get; }

        /// <summary>
        /// The analyzer type.
        /// </summary>
        public string AnalyzerType { get; }

        /// <summary>
        /// The analyzer serial number.
        /// </summary>
        public string AnalyzerSN { get; }

        /// <summary>
        /// The unique event code.
        /// </summary>
        public string EventCode { get; }

        /// <summary>
        /// The name of the event.
        /// </summary>
        public string Event { get; }

        /// <summary>
        /// The operator who triggered the event.
        /// </summary>
        public string Signature { get; }

        /// <summary>
        /// The previous 'Old' value.
        /// </summary>
        public string OldValue { get; }

        /// <summary>
        /// The new value that was changed -- or fallback '---' if unsupported.
        /// </summary>
        public string NewValue { get; }

        /// <summary>
        /// The region at the time of the event.
        /// </summary>
        public string Region { get; }

        /// <summary>
        /// The site at the time of the event.
        /// </summary>
        public string Site { get; }

        /// <summary>
        /// The location at the time of the event.
        /// </summary>
        public string Location { get; }

        /// <summary>
        /// Is this audit entry reviewed?
        /// </summary>
        public bool Reviewed { get; }
    }
}
