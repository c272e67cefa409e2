/*
 * Reports how a backup run ended with success and cancel flags and an optional target path, where
 * canceled defaults to false and the path to null.
 */
namespace SelvaRa.Objects.Validation
{
    public class BackupResult
    {
        public bool Canceled { get; }
        public bool Success { get; }
        public string TargetFilePath { get; }

        public BackupResult(bool success, bool canceled = false, string targetFilePath = null)
        {
            Canceled = canceled;
            Success = success;
            TargetFilePath = targetFilePath;
        }
    }
}
