/*
 * Reasons for a database restore; Manual is 0, the default.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum DatabaseRestoreReason
    {
        Manual = 0,
        ArchiveRecovery = 1,
        CrcRecovery = 2
    }
}
