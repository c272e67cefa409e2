/*
 * Builds the audit trail page from four child history view models: two application audit
 * histories, an analyzer audit history and a report history. The analyzer history starts selected.
 * A ShowReports event from any of the three audit histories selects the report history, so the
 * page switches to reports without any child knowing about the others.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.ViewModels.Controls;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class AuditTrailVM : PageContent
    {
        public AuditTrailVM() : base(DsResources.Guard_AuditTrail, PageType.AuditTrail)
        {
            SupportsArchiveData = true;
            HVAuditHistory = new AppAuditHistoryVM("SelvaRa Elite", AppType.SelvaRa);
            Dp2AuditHistory = new AppAuditHistoryVM("DataPro2", AppType.DataPro2);
            // Only the analyzer history is marked selected here, which makes it the tab shown
            // first when the page opens.
            AnalyzerAuditHistory = new AnalyzerAuditHistoryVM()
            {
                IsSelected = true
            };

            AuditReportHistory = new AuditReportHistoryVM();

            // Whenever reports are requested, switch to the report history.
            HVAuditHistory.ShowReports += (s, e) =>
            {
                AuditReportHistory.IsSelected = true;
            };

            Dp2AuditHistory.ShowReports += (s, e) =>
            {
                AuditReportHistory.IsSelected = true;
            };

            AnalyzerAuditHistory.ShowReports += (s, e) =>
            {
                AuditReportHistory.IsSelected = true;
            };
        }

        public AppAuditHistoryVM HVAuditHistory { get; }
        public AppAuditHistoryVM Dp2AuditHistory { get; }
        public AnalyzerAuditHistoryVM AnalyzerAuditHistory { get; }
        public AuditReportHistoryVM AuditReportHistory { get; }
    }
}
