/*
 * Numeric error codes for application failures, grouped by operation, with gaps between the
 * groups.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum DsAppErrorCode
    {
        ErrorFetchingItem = 100,
        ErrorFetchingList = 101,

        ErrorSavingData = 102,
        ErrorDeletingData = 103,
        ErrorExportingData = 120,
        ErrorPrintingData = 140,

        /// <summary>
        /// Archive, backup, restore and import errors sit from 150 upward.
        /// </summary>
        ErrorLoadingArchive = 150,
        ErrorDuringBackup = 160,
        ErrorDuringRestore = 165,
        ErrorDuringImport = 166,
        ErrorDuringAutoImport = 167
    }
}
