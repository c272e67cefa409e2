/*
 * Base class for the geography list tabs. It holds the item list and the selection, exposes add,
 * edit and delete commands, and gates them on the ManageAnalyzerLocations permission. Subclasses
 * supply the Add, Edit and Delete actions and may override the Can checks. Each command calls
 * these virtual members at run time, so an override changes both the action and its enabled state.
 */
using SelvaRa.ViewModels.Controls;
using System.Collections.Generic;
using SelvaRa.Services.Database;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Library;
using SelvaRa.Localization;
using SelvaRa.Objects.Events;
using System.Windows.Input;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
    public abstract class GeographyListVM<T> : DataTabContext
    {
        /// <summary>
        /// This is the factory passed in by the caller, which subclasses use to build their item
        /// view models.
        /// </summary>
        protected GeographyFactory _factory;

        #region Abstracts

        protected abstract void Add();
        protected abstract void Edit();
        protected abstract void Delete();

        #endregion Abstracts

        public GeographyListVM(string header, GeographyFactory factory)
            : base(header)
        {
            _factory = factory;
            _bindManager.RebindOnDataSourceChanged = false;
        }

        public IEnumerable<T> Items { get => GetNotifyProperty<IEnumerable<T>>(); protected set => SetNotifyProperty(value, Library.Notifier.NotifyType.RaiseOnEqualityChecks); }

        public T SelectedItem { get => GetNotifyProperty<T>(); set => SetNotifyProperty(value, Library.Notifier.NotifyType.RaiseOnEqualityChecks); }

        public ICommand AddCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    // The command is created on first read, when the stored value is null, and is
                    // stored with NotifyType.None so no change notification is raised. EditCommand
                    // and DeleteCommand use the same pattern.
                    command = new RelayCommand(
                        p => Add(),
                        p => CanAdd());
                    SetNotifyProperty(command, Library.Notifier.NotifyType.None);
                }

                return command;
            }
        }

        public ICommand EditCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => Edit(),
                        p => CanEdit());
                    SetNotifyProperty(command, Library.Notifier.NotifyType.None);
                }

                return command;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => Delete(),
                        p => CanDelete());
                    SetNotifyProperty(command, Library.Notifier.NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// This is virtual so a tab can require a different permission. It reads the current
        /// settings on each call.
        /// </summary>
        public virtual bool HasManagePermissions => ActiveSettings.Instance.HasPermission(Permission.ManageAnalyzerLocations);

        protected virtual bool CanAdd() => HasManagePermissions;

        /// <summary>
        /// Edit and delete need a selection as well as the permission, while add needs only the
        /// permission.
        /// </summary>
        protected virtual bool CanEdit() => SelectedItem != null && HasManagePermissions;

        protected virtual bool CanDelete() => SelectedItem != null && HasManagePermissions;

        /// <summary>
        /// A change is raised for HasManagePermissions so bound controls re-read it after each
        /// bind.
        /// </summary>
        protected override void BindDataInternal() => OnPropertyChanged(nameof(HasManagePermissions));
    }
}
