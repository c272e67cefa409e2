/*
 * Immutable outcome of one import: whether it succeeded, the ImportAction taken, and an optional
 * error message that is null when omitted.
 */
namespace SelvaRa.Objects.Import.Common
{
    public class ImportResult
    {
        #region Constructors

        public ImportResult(bool success, ImportAction action, string error = null)
        {
            Success = success;
            Error = error;
            Action = action;
        }

        #endregion

        #region Properties

        public bool Success { get; }
        public ImportAction Action { get; }
        public string Error { get; }

        #endregion
    }
}
