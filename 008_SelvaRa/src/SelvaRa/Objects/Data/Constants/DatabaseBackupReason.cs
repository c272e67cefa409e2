/*
 * Reasons a database backup was made; Manual is 0, the default.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum DatabaseBackupReason
    {
        Manual = 0,
        Auto = 1,
        Archive = 2,
        Restore = 3
    }
}
