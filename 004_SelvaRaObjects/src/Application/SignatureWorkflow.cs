/*
 * Records how many reviews and approvals a workflow needs. Both counts are fixed at construction
 * and cannot change afterwards.
 */
namespace SelvaRa.Objects.Application
{
    public class SignatureWorkflow
    {
        public SignatureWorkflow(int requiredReviews, int requiredApprovals)
        {
            RequiredReviews = requiredReviews;
            RequiredApprovals = requiredApprovals;
        }

        public int RequiredReviews { get; }
        public int RequiredApprovals { get; }
    }
}
