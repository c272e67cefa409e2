/*
 * Reports how an archive run ended: success and cancel flags, the archive file path, and an
 * optional backup result. Only success is required, and the others default to false or null.
 */
namespace SelvaRa.Objects.Validation
{
    public class ArchiveResult
    {
        public bool Canceled { get; }
        public bool Success { get; }
        public string TargetArchiveFilePath { get; }
        public BackupResult BackupResult { get; }

        public ArchiveResult(bool success, bool canceled = false, BackupResult backupResult = null, string targetArchiveFilePath = null)
        {
            Success = success;
            Canceled = canceled;
            TargetArchiveFilePath = targetArchiveFilePath;
            BackupResult = backupResult;
        }
    }
}
