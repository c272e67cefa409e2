using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Validation;
using System;
using System.Windows.Input;


namespace SelvaRa.ViewModels.Pages.Management
{
    public class ArchiveDialogViewModel : SelvaRa.Library.Wpf.Dialogs.DialogViewModel
    {
        private ArchiveDialogEventArgs _args;

        public ArchiveDialogViewModel(ArchiveDialogEventArgs args) : base(DsResources.Settings_ConfigureArchive)
        {
            _args = args;
            ArchivePath = args.ArchivePath;
            ArchiveBackupPath = args.ArchiveBackupPath;
            ArchiveStartDate = args.ArchiveStartDate;
            base.AddStandardButtons(true, true, false, DsResources.btn_Archive);
        }

        public bool CanEditPaths => ActiveSettings.Instance.HasPermission(Permission.ConfigureArchiveSettings);

        public string ArchivePath
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);
                ValidateArchivePath();
            }
        }

        public string ArchiveBackupPath
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);
                ValidateBackupPath();
            }
        }

        public DateTime ArchiveStartDate
        {
            get => GetNotifyProperty<DateTime>();

            set
            {
                // Force bind to always be <= Max Start Date
                if (value > MaxStartDate)
                {
                    value = MaxStartDate;
                }
                SetNotifyProperty(value, Library.Notifier.NotifyType.Type2);
            }
        }

        public DateTime MaxStartDate => DateTime.Today.AddDays(-DatabaseConfigValidation.ArchiveAgeDaysRange.Min);

        public ICommand BrowseArchivePathCommand
        {
            get => GetNotifyProperty<ICommand>(() => new Library.RelayCommand(p =>
            {
                var args = new Library.Wpf.Dialogs.SelectFolderDialogEventArgs
                {
                    RootFolder = Environment.SpecialFolder.Desktop,
                    Description = DsResources.Maint_SelectArchiveFolders,
                    SelectedPath = ArchivePath,
                    ShowNewFolderButton = true
                };
                bool? result = DialogEventBus.SelectFolder(this, args);
                if (result == true)
                {
                    ArchivePath = args.SelectedPath;
                }
            }));
        }

        public ICommand BrowseBackupPathCommand
        {
            get => GetNotifyProperty<ICommand>(() => new Library.RelayCommand(p =>
            {
                var args = new Library.Wpf.Dialogs.SelectFolderDialogEventArgs
                {
                    RootFolder = Environment.SpecialFolder.Desktop,
                    Description = DsResources.Maint_SelectBackupFolder,
                    SelectedPath = ArchiveBackupPath,
                    ShowNewFolderButton = true
                };
                bool? result = DialogEventBus.SelectFolder(this, args);
                if (result == true)
                {
                    ArchiveBackupPath = args.SelectedPath;
                }
            }));
        }

        private void ValidateArchivePath()
        {
            DatabaseConfigValidation.ValidatePath(ArchivePath, out var errors, true, DsResources.Settings_ArchivePath);
            SetErrors(errors, nameof(ArchivePath));
        }

        private void ValidateBackupPath()
        {
            DatabaseConfigValidation.ValidatePath(ArchiveBackupPath, out var errors, true, DsResources.Settings_BackupPath);
            SetErrors(errors, nameof(ArchiveBackupPath));
        }

        public override bool CanAccept()
        {
            return !HasErrors;
        }

        protected override void OnAccept()
        {
            if (CanEditPaths)
            {
                _args.ArchivePath = this.ArchivePath;
                _args.ArchiveBackupPath = this.ArchiveBackupPath;
            }
            _args.ArchiveStartDate = this.ArchiveStartDate;
            base.OnAccept();
        }
    }
}
