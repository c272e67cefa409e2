/*
 * Turns a ProtocolResult and its signature workflow into read-only display values for a data
 * history row. The constructor reads everything once, so the values do not follow later changes to
 * the source object. Missing region, site or location descriptions show as "---". Only HasSummary
 * looks at the internal ProtocolResult reference, and it does so each time it is read.
 */
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Library;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Results;
using ProtocolType = SelvaRa.Objects.Data.Constants.ProtocolType;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    public class ProtocolResultVM : Notifier
    {
        public ProtocolResultVM(ProtocolResult protocolResult, SignatureWorkflow workflow)
        {
            ProtocolResultID = protocolResult.ProtocolResultId;
            ProtocolType = (ProtocolType)protocolResult.ProtocolTypeId;
            TestDate = DateFormatter.ToTimestamp(protocolResult.StartedDate, "---");
            Name = protocolResult.Name;
            AnalyzerSN = protocolResult.Analyzer.SerialNumber;
            AnalyzerType = EnumNames.GetName(protocolResult.Analyzer.AnalyzerTypeEnum);
            AnalyzerName = protocolResult.Analyzer.AnalyzerName;
            // Uses the analyzer's history as of the test start, so region, site and location show
            // where the analyzer was when the test ran, not where it is now.
            var event_info = protocolResult.Analyzer?.GetHistoryAtEvent(protocolResult.StartedDate);
            Region = StringFormat.FallbackIfNull(event_info?.Region?.Description, "---");
            Site = StringFormat.FallbackIfNull(event_info?.Site?.Description, "---");
            Location = StringFormat.FallbackIfNull(event_info?.Location?.Description, "---");
            // Distinct collapses duplicate names, so two signatures by the same person list that
            // name once.
            Signatures = string.Join(", ", protocolResult.Signatures.Select(p => p.FullName).Distinct());
            // A completed workflow is shown as having every required review and approval.
            // Otherwise the status is built from the signatures actually recorded.
            if (protocolResult.WorkflowComplete)
            {
                WorkflowStatus = new SignatureWorkflowStatus(workflow, workflow.RequiredReviews, workflow.RequiredApprovals);
            }
            else
            {
                WorkflowStatus = new SignatureWorkflowStatus(workflow, protocolResult.Signatures);
            }
        }

        #region Properties
        public int ProtocolResultID { get; }
        public ProtocolType ProtocolType { get; }
        /// <summary>
        /// False while the internal ProtocolResult property is unset.
        /// </summary>
        public bool HasSummary => ProtocolResult?.HasSummary() ?? false;
        public string TestDate { get; }
        public string Name { get; }
        public string AnalyzerSN { get; }
        public string AnalyzerType { get; }
        public string AnalyzerName { get; }
        public string AnalyzerModel { get; }
        public string Region { get; }
        public string Site { get; }
        public string Location { get; }
        public string Signatures { get; }
        public SignatureWorkflowStatus WorkflowStatus { get; }
        #endregion

        #region Non-Model Properties
        internal ProtocolResult ProtocolResult { get; set; }
        #endregion
    }
}
