using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Application
{
    /// <summary>
    /// Sign-off progress, worked out once in the constructor from the completed counts.
    /// </summary>
    public class SignatureWorkflowStatus
    {
        public SignatureWorkflowStatus(SignatureWorkflow workflow, int completedReviews, int completedApprovals)
        {
            Workflow = workflow;
            Reviews = completedReviews;
            Approvals = completedApprovals;

            // Extra approvals raise the target so the check below still passes. For example, with
            // 2 required and 3 done, the target becomes 3.
            var requiredApprovals = Math.Max(Approvals, workflow.RequiredApprovals);
            // Once any approval exists, the reviews already done are enough. Example: required 2,
            // reviews 1, approvals 1 means the review is complete. With no approvals, the workflow
            // count applies.
            var requiredReviews = Approvals == 0 ? workflow.RequiredReviews : Reviews;
            IsReviewComplete = Reviews >= requiredReviews;
            // Approval counts as complete only after the review stage is complete. With zero
            // required and zero done, both are true.
            IsApprovalComplete = IsReviewComplete && Approvals == requiredApprovals;
        }

        /// <summary>
        /// Only signatures with a SelvaRa source are counted. The three review actions and the
        /// three approval actions are each pooled, so review and approval signatures for protocols,
        /// results and audits all add to the same totals. The signatures sequence is enumerated
        /// twice.
        /// </summary>
        public SignatureWorkflowStatus(SignatureWorkflow workflow, IEnumerable<Signature> signatures)
            : this(
                workflow,
                signatures.Count(p => (p.Action == (int?)SignatureActionType.ReviewProtocol ||
                                       p.Action == (int?)SignatureActionType.ReviewSampleResults ||
                                       p.Action == (int?)SignatureActionType.ReviewAuditTrail) &&
                                       p.SourceType == (int?)SignatureSource.SelvaRa),
                signatures.Count(p => (p.Action == (int?)SignatureActionType.ApproveProtocol ||
                                       p.Action == (int?)SignatureActionType.ApproveSampleResults ||
                                       p.Action == (int?)SignatureActionType.ApproveAuditTrail) &&
                                       p.SourceType == (int?)SignatureSource.SelvaRa))
        { }

        public SignatureWorkflow Workflow { get; }

        public int Reviews { get; }
        public int Approvals { get; }

        public bool IsReviewComplete { get; }
        public bool IsApprovalComplete { get; }
    }
}
