using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using SelvaRa.Library;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;
using SelvaRa.Services.Database;
using SelvaRa.Services.Search;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    /// <summary>
    /// A ViewModel class for managing and displaying a list of user roles.
    /// </summary>
    public class UserRoleListVM : PageContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserRoleListVM"/> class.
        /// </summary>
        public UserRoleListVM()
            : base(DsResources.UserRoles, PageType.UserRoles)
        {
            // Sorter sorts and reloads this same collection, so it must exist before the sorter is
            // built.
            UserRoles = new ObservableCollection<UserRoleVM>();
            // Role and data updates rebind the page from worker threads, so every change to
            // UserRoles takes _userRolesLock.
            BindingOperations.EnableCollectionSynchronization(UserRoles, _userRolesLock);
            Sorter = new SortingViewModel(UserRoles, false);
            // Any sort change reloads the whole list from the data source with the new order
            // rather than sorting in memory.
            Sorter.SortOrderChanged += (_, __) => BindData();
            Sorter.AddSortOption("Name", UserRolePropertyType.Description);

            // Set default sorting to Name
            Sorter.DefaultSort = new SortItem(UserRolePropertyType.Description, OrderByType.Ascending);

            // Listen for user role and current user updates
            EventBus.UserRoleUpdated += HandleUserRoleUpdated;
            // Permission changes with the current user, so the manage checks are re-raised when
            // the user switches.
            EventBus.CurrentUserChanged += HandleCurrentUserChanged;

            // Edits made from this page patch single rows through LoadItem; role updates trigger a
            // full rebind through HandleUserRoleUpdated instead.
            _bindManager.RebindOnDataSourceChanged = false;
        }

        /// <summary>
        /// Provides the sorting view model for configuring and managing sort options for user roles, including default sort criteria (description ascending).
        /// </summary>
        public SortingViewModel Sorter { get; }

        private ObservableCollection<UserRoleVM> UserRoles { get; }
        private readonly object _userRolesLock = new object();

        /// <summary>
        /// Represents the selected user role view model in the user interface.
        /// Manages binding to the currently selected user role for interaction purposes.
        /// </summary>
        public UserRoleVM SelectedUserRole
        {
            get => GetNotifyProperty<UserRoleVM>();
            set => SetNotifyProperty(value);
        }

        /// <summary>
        /// Gets a value indicating whether the current user possesses the required permission to manage user roles.
        /// </summary>
        public bool HasManagePermission
        {
            get => ActiveSettings.Instance.HasPermission(Permission.ManageRoles);
        }

		/// <summary>
		/// Determines whether a new user role can be added based on user permissions.
		/// </summary>
		/// <returns>True if the current user has the necessary permissions to add a user role; otherwise, false.</returns>
		private bool CanAddUserRole()
        {
            return HasManagePermission;
        }

		/// <summary>
		/// Determines if the currently selected user role can be edited, based on the user's permission level and the selection state of the user role.
		/// </summary>
		/// <returns>True if the user role can be edited; otherwise, false.</returns>
		private bool CanEditUserRole()
        {
            // Role ids 0 and 1 can never be edited here; the null check also keeps the id
            // comparison from running on no selection.
            return HasManagePermission && SelectedUserRole != null && SelectedUserRole?.UserRoleId > 1;
        }

		/// <summary>
		/// Determines whether the current user can delete the selected user role.
		/// </summary>
		/// <returns>True if the user has permission to manage user roles, the selected user role is not null, the selected role has no associated users, and the role is not one of the default roles up to Guest; otherwise, false.</returns>
		private bool CanDeleteUserRole()
        {
            // Only roles with id above 3 and no members can be deleted. A null selection makes
            // UserCount compare as false, so nothing is selected means disabled.
            return HasManagePermission && SelectedUserRole?.UserCount == 0 && SelectedUserRole?.UserRoleId > 3;
        }
	
		/// <summary>
		/// Gets a command that opens the user role dialog for adding a new user role.
		/// </summary>
		/// <value>An <see cref="ICommand"/> that opens the user role dialog to create a new user role if permissions and conditions are met.</value>
		public ICommand AddUserRoleCommand
        {
            get => GetNotifyProperty<ICommand>(() => new RelayCommand(_ =>
            {
                UserRole role = new UserRole();

                // The dialog fills in the new role's id on save; the lookup finds it only after
                // the role list has been reloaded, otherwise the selection becomes null.
                if (DialogEventBus.EditUserRole(this, role) == true)
                {
                    // Select user role
                    SelectedUserRole = UserRoles.FirstOrDefault(roleVM => roleVM.UserRoleId == role.UserRoleId);
                }
            },
                _ => CanAddUserRole()));
        }

		/// <summary>
		/// Gets a command that enables users to edit the currently selected user role, provided that the user has the appropriate permissions and a role is selected.
		/// </summary>
		/// <returns>An <see cref="ICommand"/> instance that when executed, allows editing the details of the selected user role.</returns>
		public ICommand EditUserRoleCommand
        {
            get => GetNotifyProperty<ICommand>(() => new RelayCommand(_ =>
            {
                var userRoleVM = SelectedUserRole;

                // The role is refetched so the dialog edits current stored data, not the row's
                // snapshot; a null result means the role is gone and nothing opens.
                var userRole = UserRoleDataService.Fetch(userRoleVM.UserRoleId);

	            if (userRole != null && DialogEventBus.EditUserRole(this, userRole) == true)
	            {
		            LoadItem(userRoleVM);
	            }
	        },
                _ => CanEditUserRole()));
        }

		/// <summary>
		/// Gets a command that deletes the selected user role, along with displaying a confirmation dialog if the user confirms the action.
		/// </summary>
		/// <value>The delete user role command.</value>
		public ICommand DeleteUserRoleCommand
        {
            get => GetNotifyProperty<ICommand>(() => new RelayCommand(_ =>
            {
                var newLine = Environment.NewLine;
                var userRoleVM = SelectedUserRole;
                var userRole = UserRoleDataService.Fetch(userRoleVM.UserRoleId);

                // The role name is inserted into the combined message, so the confirm text is
                // expected to hold a format placeholder.
                var deleteArgs = new MessageDialogEventArgs(
                    string.Format(DsResources.Message_ConfirmDeleteRole + newLine + newLine + DsResources.Message_ActionCannotBeReversed, userRoleVM.Name),
                    DsResources.Caption_ConfirmDelete,
                    DialogMessageType.Warning,
                    DialogButtons.AcceptCancel)
                {
                    AcceptText = DsResources.btn_Delete,
                };

	            // Only an explicit OK deletes; Cancel or closing the dialog does nothing.
	            if(DialogEventBus.ShowMessage(this, deleteArgs) == true)
	            {
		            // Delete
                    if (!UserRoleDataService.DeleteUserRole(userRole, ActiveSettings.Instance.CurrentUser, null))
                    {
						// Failed to delete
						DialogEventBus.ShowError(this, DsResources.Error_DeleteRecordFailed);
	                }

                    // Runs even when the delete failed, so the row is refetched and either removed
                    // or refreshed to match the store.
                    LoadItem(userRoleVM);
                }
            },
                _ => CanDeleteUserRole()));
        }

		/// <summary>
		/// Retrieves user roles from the data source and updates the <see cref="UserRoles"/> collection with their view model representations.
		/// </summary>
		protected override void BindDataInternal()
        {
            // The list is rebuilt from scratch on every bind; the earlier selection id is read
            // before being replaced, and falls back to the first row, or null when empty.
            lock (_userRolesLock)
            {
                UserRoles.Clear();

                foreach (var f in FetchUserRoles().Rows)
                    UserRoles.Add(new UserRoleVM(f));
            }

            // Re-select item if found
            SelectedUserRole = UserRoles.FirstOrDefault(p => p.UserRoleId == SelectedUserRole?.UserRoleId) ?? UserRoles.FirstOrDefault();
        }

        /// <summary>
        /// The page size defaults to int.MaxValue so a plain bind loads every role in one page.
        /// </summary>
        private Library.Data.Queries.PagedResult<UserRole> FetchUserRoles(int pageIndex = 0, int pageSize = int.MaxValue)
        {
            var settings = ActiveSettings.Instance;

            var order = Sorter.GetActiveSort();

            List<SearchFilter> filters = null;

            // Users without manage permission never see their own role listed; with no current
            // user the filter compares against null.
            if (!settings.HasPermission(Permission.ManageRoles))
                filters = new List<SearchFilter> { new SearchFilter(UserRolePropertyType.UserRoleId, SearchComparisonType.NEQ, settings.CurrentUser?.UserRoleId) };

            var searchOptions = SearchDataFactory.CreateUserRoleSearch(pageIndex, pageSize, filters, order);

            return DataServiceUtil.FetchPagedSearch<UserRole>(searchOptions);
        }

        /// <summary>
        /// Paged search used by a paging view; it reports the total row count so the pager knows
        /// how many pages exist.
        /// </summary>
        private IEnumerable<UserRoleVM> Search(int pageIndex, int pageSize, out int totalNumElements)
        {
            var results = FetchUserRoles(pageIndex, pageSize);

            totalNumElements = results.TotalRowCount;

            return results.Rows.Select(p => new UserRoleVM(p));
        }

		/// <summary>
		/// Fetches updated data for a specified user role and updates or removes it from the collection, selecting it if necessary.
		/// </summary>
		/// <param name="userRoleVM">The user role view model, representing item to load.</param>
		private void LoadItem(UserRoleVM userRoleVM)
        {
            // Selection and position are taken before replacement because swapping the item in the
            // collection breaks the reference match.
            var isSelected = SelectedUserRole == userRoleVM;
            var index = UserRoles.IndexOf(userRoleVM);

            // A view model no longer in the list, such as after a rebind, is ignored.
            if (index >= 0)
            {
                var userRole = UserRoleDataService.Fetch(userRoleVM.UserRoleId);

                // A role that no longer exists in the store is dropped from the list.
                if (userRole == null)
                    lock (_userRolesLock) UserRoles.Remove(userRoleVM);
                else
                {
                    var viewModel = new UserRoleVM(userRole);
                    lock (_userRolesLock) UserRoles[index] = viewModel;

                    if (isSelected)
                        SelectedUserRole = viewModel;
                }
            }
        }

        // User role updated
        private void HandleUserRoleUpdated(object sender, DbEventArgs<UserRole> e)
        {
            // Any role change, from this page or elsewhere, reloads the full list.
            _bindManager.RebindData();
        }

        // Current user changed
        private void HandleCurrentUserChanged(object sender, System.EventArgs e)
        {
	        OnPropertyChanged(nameof(HasManagePermission));
        }
	
		/// <summary>
		/// Unsubscribes from event handlers to prevent memory leaks and ensure proper cleanup of resources.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            // Handlers are removed so the static event bus no longer keeps this page alive.
            base.Dispose(disposing);

            if (disposing)
            {
                EventBus.UserRoleUpdated -= HandleUserRoleUpdated;
                EventBus.CurrentUserChanged -= HandleCurrentUserChanged;
            }
        }
    }
}
