/*
 * Holds the application-wide choice between the main database and an archive database restored
 * from a file for viewing, and provides the commands that load and close that archive. The static
 * members read that choice from the single Instance. SelectedDataSource reports its stored value
 * only while IsArchiveLoaded is true, so the main database is the source whenever no archive is
 * open, and each real change raises a data-source-changed event. Loading restores the chosen file
 * into the archive database under a progress dialog, after any earlier close task has finished.
 * Closing switches back at once and clears, then later shrinks, the archive database on a
 * background task.
 */
using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using SelvaRa.Services.Sql;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Data
{
    public class DataSourceManager : ValidatedNotifier
    {
        #region Instance

        public static DataSourceType ActiveDataSource
        {
            get { return Instance.SelectedDataSource; }
        }

        public static bool IsSourceDatabase
        {
            get { return ActiveDataSource == DataSourceType.HvdsDb; }
        }

        public static bool IsSourceArchive
        {
            get { return ActiveDataSource == DataSourceType.HvdsArchiveViewDb; }
        }

        /// <summary>
        /// The constructor is private, so this is the only instance.
        /// </summary>
        public static DataSourceManager Instance { get; } = new DataSourceManager();

        #endregion Instance

        // The background clear and shrink started by the last CloseArchive.
        private Task _closeTask;

        #region Constructor

        private DataSourceManager()
        {
            this.AvailableDataSources = new List<SelectableItem<DataSourceType>>()
            {
                new SelectableItem<DataSourceType>(DataSourceType.HvdsDb, DsResources.Database),
                new SelectableItem<DataSourceType>(DataSourceType.HvdsArchiveViewDb, DsResources.Archive),
            };
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Each of the two sources is paired with its localised label for display.
        /// </summary>
        public IEnumerable<SelectableItem<DataSourceType>> AvailableDataSources { get; }

        public DataSourceType SelectedDataSource
        {
            // The stored value is ignored while no archive is loaded, so readers see the main
            // database even if the stored value is still the archive.
            get { return IsArchiveLoaded ? GetNotifyProperty<DataSourceType>() : DataSourceType.HvdsDb; }

            set
            {
                // The event is raised only when the value actually changes, which is why
                // LoadArchive raises it directly when the archive was already selected.
                if (SetNotifyProperty(value))
                {
                    EventBus.OnDataSourceChanged(this);
                }
            }
        }

        #endregion Properties

        public bool IsArchiveLoaded { get { return GetNotifyProperty<bool>(); } private set { SetNotifyProperty(value, Notifier.NotifyType.Display); } }

        public string LoadedArchiveFile { get { return GetNotifyProperty<string>(); } private set { SetNotifyProperty(value, Notifier.NotifyType.Display); } }

        public ICommand LoadArchiveCommand
        {
            get
            {
                // Created on first access and kept in the property store, so later reads return
                // the same command.
                var command = GetNotifyProperty<RelayCommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => LoadArchive(),
                        p => CanLoadArchive);
                    SetNotifyProperty(command, Notifier.NotifyType.None);
                }
                return command;
            }
        }

        public ICommand CloseArchiveCommand
        {
            get
            {
                var command = GetNotifyProperty<RelayCommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => CloseArchive(),
                        p => CanCloseArchive);
                    SetNotifyProperty(command, Notifier.NotifyType.None);
                }
                return command;
            }
        }

        private bool CanLoadArchive
        {
            get
            {
                // Loading needs no archive currently loaded and the LoadArchiveFile permission.
                return !this.IsArchiveLoaded &&
                        ActiveSettings.Instance.HasPermission(Permission.LoadArchiveFile);
            }
        }

        private bool CanCloseArchive
        {
            get { return this.IsArchiveLoaded; }
        }

        private void LoadArchive()
        {
            // Starts in the folder of the last loaded archive; when none was loaded or that folder
            // no longer exists, the configured default archive path is used.
            string defaultPath = Path.GetDirectoryName(this.LoadedArchiveFile);
            if (!Directory.Exists(defaultPath))
            {
                defaultPath = ActiveSettings.Instance.DefaultArchivePath;
            }

            // FilterIndex is one-based, so 2 preselects the archive filter rather than all files.
            var dlg = new OpenFileDialogEventArgs()
            {
                CheckFileExists = true,
                InitialDirectory = defaultPath,
                Multiselect = false,
                ShowReadOnly = true,
                Title = String.Format(DsResources.SelectSelvaRaArchiveFile, "SelvaRa Elite"),
                Filter = DsResources.FileFilter_All + "|*.*|" + DsResources.FileFilter_Archive + "|*.arc",
                FilterIndex = 2
            };


            if (DialogEventBus.SelectFile(this, dlg) == true)
            {
                string file = dlg.FileName;
                bool failedIntegrityCheck = false;
                Log.Debug(this, "Loading archive file for viewing\n" + file);
                // Both flags are set inside the progress task and read after the waiting call
                // returns.
                bool success = false;
                DialogEventBus.WaitForTaskWithMultiPartProgress(this,
                    (s, e) =>
                    {
                        try
                        {
                            s.Report(ProgressData.NotTrackable);
                            s.Report(new ProgressData(DsResources.Maint_RestoringDsArchiveDatabase));
                            // The audit entry is written before the restore, so it is recorded
                            // even when the restore fails.
                            DsAuditTrail.Add(DsAuditEvent.LoadArchiveFile,
                                ActiveSettings.Instance.CurrentUser, file);
                            // The clear and shrink of the archive closed before run to their end
                            // first, so neither touches the archive restored here; a clear that
                            // failed does not stop the load.
                            if (_closeTask != null) Task.WaitAny(_closeTask);
                            success = DseDatabaseService.RestoreHvdsArchiveViewDB(file);
                            s.Report(ProgressData.ProgressComplete);
                        }
                        catch (DataIntegrityException)
                        {
                            // Only an integrity failure is caught here; it selects the specific
                            // error message shown below.
                            failedIntegrityCheck = true;
                        }
                    },
                    DsResources.Maint_SelvaRaArchive);

                if (success)
                {
                    this.IsArchiveLoaded = true;
                    this.LoadedArchiveFile = file;
                    // Setting the archive again would raise no event, so when it was already the
                    // stored choice the event is raised directly to announce the newly restored
                    // data.
                    if (this.SelectedDataSource != DataSourceType.HvdsArchiveViewDb)
                    {
                        this.SelectedDataSource = DataSourceType.HvdsArchiveViewDb;
                    }
                    else
                    {
                        EventBus.OnDataSourceChanged(this);
                    }
                }
                else
                {
                    // On any failure the main database becomes the source, and the message depends
                    // on whether the integrity check failed.
                    this.IsArchiveLoaded = false;
                    this.SelectedDataSource = DataSourceType.HvdsDb;
                    string message = failedIntegrityCheck ? DsResources.Error_ArchiveIntegrityFailure : DsResources.Maint_RestoreDsArchiveFailed;
                    DialogEventBus.ShowError(this, message);
                }
            }
        }

        private void CloseArchive()
        {
            Log.Debug(this, "Closing archive file.");
            // Clearing the flag first makes SelectedDataSource read the main database from here on
            // and lets the load command run again.
            this.IsArchiveLoaded = false;
            this.SelectedDataSource = DataSourceType.HvdsDb;
            // The task is stored so that the next LoadArchive can wait on it before restoring,
            // while this method returns without waiting for the clear.
            _closeTask = Task.Factory.StartNew(() =>
                {
                    DseDatabaseService.ClearDB(DataSourceType.HvdsArchiveViewDb);
                    // After a ten second wait the shrink runs unless an archive is loaded; a new
                    // load waits for this task before it restores, so none is loaded meanwhile.
                    System.Threading.Thread.Sleep(10000);
                    if (!this.IsArchiveLoaded)
                    {
                        DseDatabaseService.ShrinkDB(DataSourceType.HvdsArchiveViewDb);
                    }
                });
        }
    }
}
