/*
 * Builds the final page of the install wizard and, on a clean success, records the install in the
 * database. The constructor picks the title, button text and message from InstallData. Success
 * needs the Success page type and every bundle package reporting success; any other case goes to
 * the failure branch, which sorts reboot, cancel, downgrade and error outcomes. On success it
 * first runs RunAuditSqlCommand, which inserts an AppAudit row, computes its CRC with
 * CalculateObjectCrc and writes it back in one transaction. Failures there are only logged, so the
 * page still shows success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Services.Sql;
using SelvaRaSetupUI.StateMachine;
namespace SelvaRaSetupUI.View.ViewModels
{
    /// <summary>
    /// A completion page whose message is fixed at construction; only RunAfterInstall changes
    /// afterwards, and it writes through to the shared InstallData.
    /// </summary>
    public class InstallCompletePage : WizardPage
    {
        //--------------------------------------------------------------------------------------------------------------------

        private InstallData _installData;


        //--------------------------------------------------------------------------------------------------------------------

        public InstallCompletePage(InstallWizardPageType pageType, InstallData installData)
            : base(pageType, "", null, true, true, true)
        {
            // Back and Cancel are hidden on the final page whatever the outcome; Next becomes
            // Finish, Exit or a reboot action below.
            ShowBackButton = false;
            ShowCancelButton = false;

            _installData = installData;

            // All() is true for an empty package list, so a bundle with no packages counts as
            // fully successful.
            bool allSuccess = installData.Bundle.Packages.All(p => p.IsActionSuccess);

            // The Success page type alone is not enough: a single failed package sends the page
            // down the failure branch.
            if (pageType == InstallWizardPageType.Success && allSuccess)
            {
                try
                {
                    // Any exception from the audit write is caught and logged, so a database
                    // problem does not turn a successful install into a failure page.
                    this.RunAuditSqlCommand();
                }
                catch (Exception exception)
                {
                    Log.Error("Failed to add install audit.", exception);
                }

                this.Title = HvInstallerResources.InstallSuccessful;
                this.NextText = HvInstallerResources.btn_Finish;
                string message = string.Format(HvInstallerResources.ApplicationInstallSuccess,
                    InstallConstants.ApplicationName);
                // While a reboot is pending, the run-after-install checkbox stays hidden.
                if (installData.RestartOnShutdown)
                {
                    message += " " + HvInstallerResources.RebootRequiredToFinish;
                }
                else
                {
                    message += " " + HvInstallerResources.PressFinishToExit;

                    // The checkbox appears only if the installed executable is present on disk.
                    bool showRunApplication = File.Exists(_installData.ExecutablePath);
                    this.ShowRunAfterInstall = showRunApplication;
                }

                this.CompletionMessage = message;
            }
            else
            {
                this.Title = HvInstallerResources.InstallFailed;
                this.NextText = HvInstallerResources.btn_Exit;

                string lineBreak = Environment.NewLine;
                // The reboot check comes first, so a pending restart outranks cancel, downgrade
                // and error reports and also replaces the failure title.
                if (installData.RestartOnShutdown)
                {
                    this.Title = HvInstallerResources.RebootRequired;
                    this.CompletionMessage = HvInstallerResources.RebootRequiredToContinue + lineBreak + lineBreak +
                                             HvInstallerResources.InstallWillContinueAfterReboot;
                }
                else if (installData.IsCanceled)
                {
                    this.CompletionMessage = HvInstallerResources.InstallCancelled;
                }
                else if (installData.IsDowngrade)
                {
                    this.CompletionMessage = HvInstallerResources.DowngradeNotAllowed;
                }
                else
                {
                    int errorCode = installData.ErrorCode;
                    // Codes above one million in magnitude print as eight-digit hex and others as
                    // decimal; for example -2147024894 gives 0x80070002, while 1603 stays 1603.
                    string errorFormat = Math.Abs(errorCode) > 1000000 ? "0x{0:X8}" : "{0:D}";
                    this.CompletionMessage = HvInstallerResources.InstallError + lineBreak + lineBreak +
                                             HvInstallerResources.ErrorCode + ": " +
                                             string.Format(errorFormat, errorCode);
                    // A supplied error message is preferred; only without one does the specific
                    // code below add the missing-packages hint.
                    if (!string.IsNullOrEmpty(installData.ErrorMessage))
                    {
                        this.CompletionMessage += lineBreak + installData.ErrorMessage;
                    }
                    else if (errorCode == unchecked((int)0x80070002))
                    {
                        this.CompletionMessage += lineBreak + HvInstallerResources.Error_MissingExternalPackages;
                    }
                }
            }

            // Runs after both branches and overrides NextText set above: with a pending restart
            // Next reboots, and when the user may choose, a second button lets them defer.
            if ((installData.RestartOnShutdown))
            {
                if ((installData.ShouldAskUserForRestart))
                {
                    ShowRebootLaterButton = true;
                    NextText = HvInstallerResources.RebootNow;
                }
                else
                {
                    NextText = HvInstallerResources.Reboot;
                }
            }
        }

        /// <summary>
        /// Inserts one AppAudit row for this install, then fills its Crc column and refreshes the
        /// security CRC table. Exceptions propagate to the constructor, which logs them.
        /// </summary>
        private void RunAuditSqlCommand()
        {
            // Add an AppAudit entry to the HVDS database.
            DateTimeOffset timestamp = DateTimeOffset.UtcNow;
            string newVersion = _installData.BootstrapperData.WixBundleVersion;
            // The previous version comes from the first related bundle; with none, OldValue is an
            // empty string rather than NULL.
            string oldVersion = _installData.RelatedBundles.FirstOrDefault()?.Version?.ToString() ?? string.Empty;
            AppAudit appAudit = new AppAudit()
            {
                // Required columns:
                AppTypeId = 3, // Application type 1 = HV100, 2 = HV200, 3 = HVDS.
                ActionId = 2100, // VERSION_INSTALL = 2100.
                FullName = null,
                Timestamp = timestamp,
                OldValue = oldVersion,
                NewValue = newVersion,
                Details = Environment.MachineName,

                // All Nullable columns:
                AnalyzerSN = null,
                OrigKeyId = 0,
                Comments = null,
                Reviewed = false,
                Crc = null,
            };

            // A null connection is turned into an exception, so the constructor's catch logs it
            // instead of the code failing later on a null reference.
            InstallerDatabaseAccess db = new InstallerDatabaseAccess(_installData);
            using (SqlConnection connection = db.OpenConnection("hvdsdb"))
            {
                if (connection is null)
                {
                    throw new InvalidOperationException("Failed to open a connection to the database.");
                }

                // The insert, the CRC update and the security table update share one serializable
                // transaction. If any step throws before Commit, disposing the uncommitted
                // transaction rolls all of them back.
                using (SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.Serializable))
                {
                    // We need to set the AppAudit.Crc column, but that requires the AppAuditId column to already
                    // be known, which requires inserting the row first, so we need two separate commands to deal
                    // with the circular dependency.
                    using (SqlCommand command = BuildInsertAppAuditCommand(appAudit))
                    {
                        command.Connection = connection;
                        command.Transaction = transaction;
                        // ExecuteScalar returns the SCOPE_IDENTITY() value selected after the
                        // insert, which SQL Server types as numeric, hence Convert.ToInt32 rather
                        // than a cast.
                        object newId = command.ExecuteScalar();
                        appAudit.AppAuditId = Convert.ToInt32(newId);
                    }

                    // The Crc property is excluded from the CRC inputs, so setting it here does
                    // not change the value that the update command recomputes from the same
                    // entity.
                    appAudit.Crc = CalculateObjectCrc(appAudit);

                    using (SqlCommand command = BuildUpdateAppAuditCrcCommand(appAudit))
                    {
                        command.Connection = connection;
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                    }

                    // Update the security CRC.
                    var crcService = new CrcService(connection);
                    // Gets the open transaction and runs before Commit, on the same connection as
                    // the audit writes.
                    crcService.UpdateSecurityTable(new List<string> {"AppAudit"}, transaction);

                    transaction.Commit();
                }
            }
        }

        /// <summary>Shows the "Run after install" checkbox.</summary>
        public bool ShowRunAfterInstall
        {
            // Set only by the constructor, and only when no reboot is pending and the executable
            // exists.
            get { return GetNotifyProperty<bool>(); }
            private set { SetNotifyProperty(value); }
        }

        /// <summary>Whether the checkbox is checked.</summary>
        public bool RunAfterInstall
        {
            get
            {
                // Backed by the shared InstallData rather than by a page field, so other code
                // holding the same InstallData sees the user's choice.
                return _installData.RunAfterInstall;
            }

            set
            {
                _installData.RunAfterInstall = value;
                // Raised by hand because the setter writes InstallData directly instead of going
                // through SetNotifyProperty.
                OnPropertyChanged(nameof(RunAfterInstall));
            }
        }

        /// <summary>
        /// Assigned only during construction, and it raises no change notification, so later
        /// changes would not reach a bound view.
        /// </summary>
        public string CompletionMessage { get; protected set; }

        //--------------------------------------------------------------------------------------------------------------------
        //
        //  Cloned from SelvaRa.Services.Sql.SqlHelperService
        //

        /// <summary>
        /// Build a parameterized insert command for the given entity.
        /// </summary>
        /// <param name="entity">The entity to insert.</param>
        /// <returns>The insert command for the given entity.</returns>
        private SqlCommand BuildInsertAppAuditCommand(AppAudit entity)
        {
            // The column list comes from TableMapping for the entity's runtime type and is copied
            // with ToList, so removing key columns leaves the shared mapping untouched; the cast
            // back to List works because ToList produces one.
            Type type = entity.GetType();

            IEnumerable<string> columnNames = TableMapping.TableColumns[type].ToList();
            foreach (string primaryKey in TableMapping.TableKeys[type])
            {
                ((List<string>)columnNames).Remove(primaryKey);
            }
            // If the mapping lists AppAuditId as key plus ActionId and Details, this yields
            // "INSERT INTO [AppAudit] ([ActionId], [Details]) VALUES (@ActionId, @Details) SELECT
            // SCOPE_IDENTITY()", returning the new key.
            string sqlColumns = string.Join(", ", columnNames.Select(column => "[" + column + "]").ToArray());
            string sqlValues = string.Join(", ", columnNames.Select(column => "@" + column).ToArray());
            string tableName = type.Name;

            SqlCommand command = new SqlCommand(
                $"INSERT INTO [{tableName}] ({sqlColumns}) VALUES ({sqlValues}) SELECT SCOPE_IDENTITY()");

            foreach (string columnName in columnNames)
            {
                // Each remaining column needs a public property of the same name; null values are
                // sent as DBNull.Value, the ADO.NET form of SQL NULL.
                object value = type.GetProperty(columnName).GetValue(entity) ?? DBNull.Value;
                command.Parameters.AddWithValue("@" + columnName, value);
            }

            return command;
        }

        /// <summary>
        /// Build a parameterized update command to set the Crc column for the given entity;
        /// </summary>
        /// <param name="entity">The entity for which to calculate the Crc.</param>
        /// <returns>The parameterized SQL update command for the given entity.</returns>
        private SqlCommand BuildUpdateAppAuditCrcCommand(AppAudit entity)
        {
            Type type = entity.GetType();

            string tableName = type.Name;
            // The WHERE clause names the first mapped key column but binds AppAuditId as its
            // value.
            string keyColumn = TableMapping.TableKeys[type].FirstOrDefault();
            string crcColumn = "Crc";

            // The CRC is recomputed here rather than read from entity.Crc; both come from
            // CalculateObjectCrc over the same column values.
            ushort crc = CalculateObjectCrc(entity);

            SqlCommand command = new SqlCommand(
                $"UPDATE [{tableName}] SET [{crcColumn}] = @{crcColumn} WHERE [{keyColumn}] = @{keyColumn}");
            // Widened to int so the whole 0 to 65535 range goes through as a non-negative signed
            // integer parameter.
            command.Parameters.AddWithValue("@" + crcColumn, (int)crc);
            command.Parameters.AddWithValue("@" + keyColumn, entity.AppAuditId);
            return command;
        }

        /// <summary>Returns the properties of the columns which are used to calculate the Crc for this entity.</summary>
        private static IEnumerable<PropertyInfo> GetColumnsIncludedInCrcFromObject(AppAudit entity)
        {
            Type type = entity.GetType();

            // Key columns and the Crc column itself are left out, so the checksum covers only the
            // data columns and does not depend on its own stored value.
            var keys = TableMapping.TableKeys[type].ToList();
            keys.Add("Crc");
            IEnumerable<string> columnNames = TableMapping.TableColumns[type].Except(keys);

            // Only public instance properties whose names are mapped columns count. They are
            // sorted case-insensitively by name, so bytes are written in the same order however
            // reflection lists them; for example, ActionId comes before AnalyzerSN.
            var columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => columnNames.Contains(p.Name)).OrderBy(p => p.Name, StringComparer.OrdinalIgnoreCase);

            return columns;
        }

        /// <summary>Calculates the database CRC for the given object.</summary>
        /// <param name="entity">The entity for which to calculate the object CRC.</param>
        /// <returns>The calculated CRC.</returns>
        private static ushort CalculateObjectCrc(AppAudit entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            IEnumerable<PropertyInfo> columns = GetColumnsIncludedInCrcFromObject(entity);

            ushort result = 0xFFFF;
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);

                // Write the value of each column to the buffer in a consistent order.
                foreach (PropertyInfo column in columns)
                {
                    object value = column.GetValue(entity);
                    // Each value is serialized into the stream in column order, so the result
                    // depends on both the values and their sequence; the stream is then rewound so
                    // the CRC covers everything written.
                    CrcService.WriteValueToCrcBuffer(writer, value);
                }

                // Calculate the CRC for the buffer.
                stream.Position = 0;
                result = Crc16_CCITT.CalculateFileCrc(stream);
            }

            return result;
        }

        //--------------------------------------------------------------------------------------------------------------------
    }

}
