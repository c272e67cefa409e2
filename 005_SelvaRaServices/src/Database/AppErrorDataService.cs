/*
 * Stores application errors in the AppErrors table and lets users acknowledge them. LogAppError
 * writes one row on a background task, stamping the app type, local time, machine name and current
 * user, then raises events for subscribers. The Log helpers each pick an error code and a message
 * key and pass their values as the arguments for that key. AckAppErrors updates the given errors
 * and adds an audit entry in one save. The fetch methods read from the instance's data source,
 * while the static writes use CreateHvContext with no data source argument.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Localization;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.DataAccess;

namespace SelvaRa.Services.Database
{
    public class AppErrorDataService : DataServiceBase
    {
        public AppErrorDataService(DataSourceType sourceType = DataSourceType.HvdsDb) : base(sourceType)
        {
        }

        /// <summary>
        /// Returns null when no error has the id; exceptions are not caught here and reach the
        /// caller.
        /// </summary>
        public AppError FetchAppError(int appErrorId)
        {
            using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType, false, false))
            {
                return ctx.AppErrors
                    .AsNoTracking()
                    .SingleOrDefault(p => p.AppErrorId == appErrorId);
            }
        }
        
        /// <summary>
        /// Returns every stored error with no filter or ordering; exceptions reach the caller.
        /// </summary>
        public List<AppError> FetchAllAppErrors()
        {
            using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType, false, false))
            {
                return ctx.AppErrors.AsQueryable()
                    .ToList();
            }
        }

        /// <summary>
        /// Returns as soon as the task is queued; the row is written later, so callers cannot rely
        /// on it existing when this returns.
        /// </summary>
        public static void LogAppError(DsAppErrorCode errorCode, string messageKey, params string[] messageArgs)
        {
            // The try covers starting the task; the database work itself runs inside the task.
            try
            {
                //don't hold up the UI, this will happen behind-the-scenes
                Task.Run(() =>
                {
                    using (var ctx = DataServiceUtil.CreateHvContext())
                    {
                        // Arguments are stored as one comma-joined string; e.g.
                        // LogAddOrUpdateError("Analyzer") stores "Analyzer", and two arguments a
                        // and b store "a,b".
                        var appError = new AppError
                        {
                            AppTypeId = (int) AppType.SelvaRa,
                            Timestamp = DateTimeOffset.Now,
                            ErrorCode = (int) errorCode,
                            ComputerName = Environment.MachineName,
                            UserFullName = ActiveSettings.Instance.CurrentUser?.FullName,
                            ErrorMessageKey = messageKey,
                            ErrorMessageArgs = String.Join(",", messageArgs)
                        };

                        ctx.AppErrors.Add(appError);
                        ctx.SaveChanges();

                        //signal any subscribers
                        EventBus.OnDsAppErrorLogged();
                        // Both events are raised on the background thread, so their handlers run
                        // on that thread.
                        EventBus.OnDsAppErrorListChanged();
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error("Error saving app error to database", ex);
            }
        }

        /// <summary>
        /// Sets AckBy and AckDate on the passed objects before saving, so callers see those values
        /// even if the save fails. Returns true only when at least one error was saved along with
        /// its audit entry.
        /// </summary>
        public static bool AckAppErrors(IEnumerable<AppError> appErrors, string ackBy, DateTimeOffset ackDate)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext())
                {
                    // Distinct uses AppError's equality, so a repeated reference is acknowledged
                    // and counted once; empty input returns false and writes no audit.
                    var errorsToAck = appErrors.Distinct().ToList();
                    if (errorsToAck.Count > 0)
                    {
                        foreach (var appError in errorsToAck)
                        {
                            appError.AckBy = ackBy;
                            appError.AckDate = ackDate;
                            // Marking the entry Modified attaches the detached error and updates
                            // all of its columns on save.
                            ctx.Entry(appError).State = EntityState.Modified;
                        }

                        // The audit text is formatted with the number of distinct errors, e.g. 3
                        // for three, and is committed in the same SaveChanges as the updates.
                        var audit = DsAuditTrail.Create(DsAuditEvent.AcknowledgeErrors, ActiveSettings.Instance.CurrentUser,
                            string.Format(DsResources.Audit_AcknowledgeErrors, errorsToAck.Count), null, null, null, ackDate);
                        ctx.AppAudits.Add(audit);
                        ctx.SaveChanges();
                        
                        EventBus.OnDsAuditTrailUpdated();
                        EventBus.OnDsAppErrorListChanged();
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error saving app error to database", ex);
                return false;
            }
        }
        
        /// <summary>
        /// Passes the table name and then the data source's name as the message arguments.
        /// </summary>
        public static void LogFetchItemError(string tableName, DataSourceType dataSource = DataSourceType.HvdsDb)
        {
            var template = "AppError_FetchItem";
            LogAppError(DsAppErrorCode.ErrorFetchingItem, template, tableName, dataSource.GetName());
        }

        public static void LogFetchListError(string tableName, DataSourceType dataSource = DataSourceType.HvdsDb)
        {
            var template = "AppError_FetchList";
            LogAppError(DsAppErrorCode.ErrorFetchingList, template, tableName, dataSource.GetName());
        }

        public static void LogAddOrUpdateError(string tableName)
        {
            var template = "AppError_SaveItem";
            LogAppError(DsAppErrorCode.ErrorSavingData, template, tableName);
        }

        /// <summary>
        /// Recorded under the import error code, with its own message key.
        /// </summary>
        public static void LogNotEnoughLicenses(string tableName)
        {
            var template = "AppError_NotEnoughLicenses";
            LogAppError(DsAppErrorCode.ErrorDuringImport, template, tableName);
        }
        

        public static void LogDeleteError(string tableName)
        {
            var template = "AppError_DeleteItem";
            LogAppError(DsAppErrorCode.ErrorDeletingData, template, tableName);
        }

        /// <summary>
        /// A null or empty file name selects the general export key; the file name is passed as an
        /// argument either way.
        /// </summary>
        public static void LogExportError(string exportType, string filename)
        {
            var template = String.IsNullOrEmpty(filename) ? "AppError_GeneralExport": "AppError_Export";
            LogAppError(DsAppErrorCode.ErrorExportingData, template, exportType, filename);
        }

        public static void LogPrintingError(string printType)
        {
            var template = "AppError_Print";
            LogAppError(DsAppErrorCode.ErrorPrintingData, template, printType);
        }

        public static void LogLoadArchiveError(string filename)
        {
            var template = "AppError_LoadArchive";
            LogAppError(DsAppErrorCode.ErrorLoadingArchive, template, filename);
        }

        public static void LogBackupError(string filename)
        {
            var template = "AppError_Backup";
            LogAppError(DsAppErrorCode.ErrorDuringBackup, template, filename);
        }

        public static void LogRestoreError(string filename)
        {
            var template = "AppError_Restore";
            LogAppError(DsAppErrorCode.ErrorDuringRestore, template, filename);
        }
        
        /// <summary>
        /// importFile must not be null; its path, type text and serial are read on the calling
        /// thread before the task starts.
        /// </summary>
        public static void LogImportError(ImportFile importFile)
        {
            var template = "AppError_Import";
            LogAppError(DsAppErrorCode.ErrorDuringImport, template, importFile.FilePath, importFile.AnalyzerType.ToString(), importFile.AnalyzerSerialNumber);
        }

        public static void LogImportDuplicateError(ImportFile importFile)
        {
            var template = "AppError_ImportCancel";
            LogAppError(DsAppErrorCode.ErrorDuringImport, template, 
                importFile.FilePath, importFile.AnalyzerType.ToString(), importFile.AnalyzerSerialNumber);
        }

        public static void LogImportCanceledError(ImportFile importFile)
        {
            var template = "AppError_ImportCancel";
            LogAppError(DsAppErrorCode.ErrorDuringImport, template, 
                importFile.FilePath, importFile.AnalyzerType.ToString(), importFile.AnalyzerSerialNumber);
        }

        public static void LogAutoImportNotFoundError(string ipAddress, string expectedType, string expectedSerial)
        {
            var template = "AppError_AutoImportDeviceNotFound";
            LogAppError(DsAppErrorCode.ErrorDuringAutoImport, template, ipAddress, expectedType, expectedSerial);
        }

        /// <summary>
        /// Argument order is found type and serial, then the address, then expected type and
        /// serial.
        /// </summary>
        public static void LogAutoImportMismatchError(string foundType, string foundSerial, string ipAddress, string expectedType, string expectedSerial)
        {
            var template = "AppError_AutoImportDeviceMismatch";
            LogAppError(DsAppErrorCode.ErrorDuringAutoImport, template, foundType, foundSerial, ipAddress, expectedType, expectedSerial);
        }
    }
}
