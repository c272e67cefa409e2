/*
 * Signature actions start at 1, so Login is 1 and Import is 10; zero has no name.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum SignatureActionType
    {
        Login = 1,
        Unlock,
        ChangePassword,

        ReviewProtocol,
        ApproveProtocol,

        ReviewSampleResults,
        ApproveSampleResults,

        ReviewAuditTrail,
        ApproveAuditTrail,

        Import
    }
}
