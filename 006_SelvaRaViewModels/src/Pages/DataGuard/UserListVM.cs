/*
 * Shows the user list for the DataGuard pages, with sorting, create, edit and print. The
 * constructor registers the sort options and a default username sort, and each sort change calls
 * BindData. The BindDataInternal override clears and refills the Users collection under
 * _usersLock. The fetch, the print search and the paging callbacks share one rule: without the
 * ViewUserList permission, only users created by the current user are returned. Add and edit open
 * a user dialog and, when it returns true, rebind the list and reselect the user by id. Printing
 * first counts the matching users and refuses more than 2000.
 */
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Report;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.Services.Database;
using SelvaRa.Services.Report;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using SelvaRa.Library;
using SelvaRa.Services.Search;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public partial class UserListVM : PageContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserListVM"/> class.
        /// </summary>
        public UserListVM()
            : base(DsResources.Users, PageType.Users)
        {
            #region Sort & Filters Setup

            List<FilterOption> filterOptions = new List<FilterOption>()
            {
                new FilterOption(DsResources.AnalyzerSerialNumber, new TextFilterItem(DsResources.AnalyzerSerialNumber, new SearchFilterProperties(UserPropertyType.Username))),
            };

            // These sort keys order status and access level through SearchUtils.EnumNameOrder and
            // are passed to AddSortOption as custom expressions. The other sort options get no
            // expression.
            System.Linq.Expressions.Expression<Func<User, int>> accountStatus = SearchUtils.EnumNameOrder<User, Objects.Data.Constants.AccountStatus>(user => user.Status);
            System.Linq.Expressions.Expression<Func<User, int>> accessLevel = SearchUtils.EnumNameOrder<User, AccessLevelType>(user => user.AccessLevelType);
            Users = new ObservableCollection<UserVM>();
            // Data updates rebind the page from worker threads, so every change to Users takes
            // _usersLock.
            BindingOperations.EnableCollectionSynchronization(Users, _usersLock);
            Sorter = new SortingViewModel(Users, false);
            // Each sort change rebinds the list, and the next fetch passes Sorter.GetActiveSort()
            // into the search.
            Sorter.SortOrderChanged += delegate
            {
                BindData();
            };
            Sorter.AddSortOption("Username", UserPropertyType.Username);
            Sorter.AddSortOption("AccountStatus", UserPropertyType.AccountStatus, accountStatus);
            Sorter.AddSortOption("Role", UserPropertyType.Role);
            Sorter.AddSortOption("AccessLevel", UserPropertyType.AccessLevel, accessLevel);
            Sorter.AddSortOption("FirstName", UserPropertyType.FirstName);
            Sorter.AddSortOption("LastName", UserPropertyType.LastName);
            Sorter.AddSortOption("LastAccessDate", UserPropertyType.LastAccessDate);
            Sorter.AddSortOption("LastFailedLogin", UserPropertyType.LastFailedLogin);

            // The starting sort is username ascending.
            Sorter.DefaultSort = new SortItem(UserPropertyType.Username, OrderByType.Ascending);

            #endregion Sort & Filters Setup

            _bindManager.RebindOnDataSourceChanged = false;
        }

        #region Public Properties

        public SortingViewModel Sorter { get; }

        private ObservableCollection<UserVM> Users { get; }
        /// <summary>
        /// This lock guards Users, and BindDataInternal holds it for the whole clear-and-refill.
        /// </summary>
        private readonly object _usersLock = new object();

        public UserVM SelectedUser { get => GetNotifyProperty<UserVM>(); set => SetNotifyProperty(value, Library.Notifier.NotifyType.RaiseOnEqualityChecks); }

        #endregion Public Properties

        #region Commands

        public ICommand CreateUserCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    // The command is built on first read and stored without a change notification.
                    // The edit and print commands use the same pattern.
                    command = new RelayCommand(
                        p => AddUser(),
                        p => CanAddUser());
                    SetNotifyProperty(command, Library.Notifier.NotifyType.None);
                }

                return command;
            }
        }

        public ICommand EditUserCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => EditUser(),
                        p => CanEditUser());
                    SetNotifyProperty(command, Library.Notifier.NotifyType.None);
                }

                return command;
            }
        }

        public ICommand PrintUserListCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => Print(),
                        p => CanPrint());
                    SetNotifyProperty(command, Library.Notifier.NotifyType.None);
                }

                return command;
            }
        }

        #endregion Commands

        #region Toolbar

        #region Add

        /// <summary>
        /// This is read from the current settings on every access, and BindDataInternal raises its
        /// change so the toolbar updates.
        /// </summary>
        public bool ShowAddButton => ActiveSettings.Instance.HasPermission(Permission.AddUser);

        private bool CanAddUser() => ShowAddButton;

        private void AddUser()
        {
            // The guard is repeated, so a direct call without the AddUser permission does nothing.
            if (!CanAddUser())
                return;

            User user = new User();
            // Comparing with true also covers a nullable result, so only true rebinds the list.
            if (DialogEventBus.EditUser(this, user) == true)
            {
                BindDataInternal();
                // The user is reselected by the UserId on the User object after the dialog closes.
                // If no row matches, SelectedUser becomes null.
                SelectedUser = Users.FirstOrDefault(vm => vm.UserId == user.UserId);
            }
        }

        #endregion Add

        #region Edit

        /// <summary>
        /// Editing needs a selection and at least one of the four user-change permissions.
        /// </summary>
        private bool CanEditUser() => SelectedUser != null && ActiveSettings.Instance.HasAnyPermissions(Permission.ChangeUserStatus,
            Permission.ChangeUserPassword, Permission.ChangeUserAccessLevel, Permission.ChangeUserRole);

        private void EditUser()
        {
            if (!CanEditUser())
                return;

            // A fresh User is loaded by id, because the row view model holds only formatted
            // strings.
            User user = UserDataService.FetchUser(SelectedUser.UserId, true);

            if (DialogEventBus.EditUser(this, user) == true)
            {
                BindDataInternal();
                SelectedUser = Users.FirstOrDefault(vm => vm.UserId == user.UserId);
            }
        }

        #endregion Edit

        #region Print Users

        public bool ShowPrintButton => ActiveSettings.Instance.HasPermission(Permission.PrintUserList);

        /// <summary>
        /// Printing needs at least one loaded row as well as the PrintUserList permission.
        /// </summary>
        private bool CanPrint() => Users.Any() && ShowPrintButton;

        private void Print()
        {
            if (!CanPrint())
                return;

            try
            {
                // This is the upper limit on printable rows. Example: 2001 matching users stops
                // with the max-results error before any rows are fetched.
                int maxPrintCount = 2000;
                var curSettings = ActiveSettings.Instance;
                List<SortItem> sortOptions = Sorter.GetActiveSort();
                List<SearchFilter> filterOptions = null;
                // The same visibility rule as FetchUsers applies. Without ViewUserList, the search
                // keeps only users whose CreatedByUserId equals the current user's id, and that id
                // is null when there is no current user.
                if (!curSettings.HasPermission(Permission.ViewUserList))
                {
                    filterOptions = new List<SearchFilter>()
                    {
                        new SearchFilter(UserPropertyType.CreatedByUserId, SearchComparisonType.EQU, curSettings.CurrentUser?.UserId, null)
                    };
                }

                // Page 0 with a page size of int.MaxValue requests all matching rows in the active
                // sort. The same search object serves both the count and the fetch.
                SearchData printUserSearch = SearchDataFactory.CreateUserSearch(0, int.MaxValue, filterOptions, sortOptions);
                // This counts against HvdsDb, the same source the on-screen list always uses.
                int totalUserCount = DataServiceUtil.FetchPagedInfo<User>(printUserSearch, DataSourceType.HvdsDb).TotalRowCount;
                if (totalUserCount > maxPrintCount)
                {
                    DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxResultsExceeded, maxPrintCount));
                    return;
                }
                var result = DataServiceUtil.FetchPagedSearch<User>(printUserSearch, DataSourceType.HvdsDb);

                // Rows are serialized as UserVM, so the report gets the same formatted strings as
                // the screen.
                string dataJson = ReportService.SerializeToJson(result.Rows.Select(p => new UserVM(p)));

                // The permission table has one row per distinct UserRoleId, holding the role
                // description and then its permission names joined with ", ". Example: a role with
                // two permissions gives [description, "first, second"].
                IEnumerable<UserRole> distinctUserRoles = result.Rows.Select(p => p.UserRole).DistinctBy(p => p.UserRoleId);
                List<List<string>> reportUserRolePermissions = new List<List<string>>();
                foreach (UserRole userRole in distinctUserRoles)
                {
                    List<string> row = new List<string>();
                    row.Add(userRole.Description);
                    row.Add(string.Join(", ", userRole.UserRolePermissions.Select(q => EnumNames.GetName((Permission)q.PermissionTypeId))));
                    reportUserRolePermissions.Add(row);
                }
                string json = ReportService.LoadUserReportJson(dataJson, reportUserRolePermissions, new ReportSettings(ReportSettingsType.Print));
                // The PDF goes to a random file name in the application temp directory. The page
                // orientation is read back from the finished report JSON.
                DialogEventBus.ShowReportPreview(this, new ReportCriteria()
                {
                    PdfPath = System.IO.Path.Combine(AppConstants.ApplicationTempDir, System.IO.Path.GetRandomFileName()),
                    Json = json,
                    Name = DsResources.Report_UserReport,
                    ReportTemplate = "hvds-report",
                    Landscape = ReportService.IsLandscape(json)
                });
            }
            catch (Exception ex)
            {
                // Failures are only logged, and no error dialog is shown.
                Log.Error("Exception in Print()", ex);
            }
        }

        #endregion Print Users

        #endregion Toolbar

        protected override void BindDataInternal()
        {
            // Clearing and refilling happen under one lock, so bound views that take the same lock
            // do not see a partly rebuilt list.
            lock (_usersLock)
            {
                Users.Clear();
                // Every matching user is fetched in one page. The selection is not restored here;
                // AddUser and EditUser set SelectedUser afterwards.
                foreach (User user in FetchUsers(0, int.MaxValue).Rows)
                {
                    Users.Add(new UserVM(user));
                }
            }

            // Both button flags are raised so bindings re-read the permissions after each bind.
            OnPropertyChanged(nameof(ShowAddButton));
            OnPropertyChanged(nameof(ShowPrintButton));
        }

        /// <summary>
        /// The search is built from the active sort and the visibility filter. filterOptions stays
        /// null when the user may view the whole list.
        /// </summary>
        private PagedResult<User> FetchUsers(int pageIndex = 0, int pageSize = int.MaxValue)
        {
            var curSettings = ActiveSettings.Instance;
            List<SortItem> sortOptions = Sorter.GetActiveSort();
            List<SearchFilter> filterOptions = null;
            if (!curSettings.HasPermission(Permission.ViewUserList))
            {
                filterOptions = new List<SearchFilter>()
                {
                    new SearchFilter(UserPropertyType.CreatedByUserId, SearchComparisonType.EQU, curSettings.CurrentUser?.UserId, null)
                };
            }

            return DataServiceUtil.FetchPagedSearch<User>(
                SearchDataFactory.CreateUserSearch(pageIndex, pageSize, filterOptions, sortOptions),
                DataSourceType.HvdsDb);
        }

        #region ManagedDataPageService Callbacks

        /// <summary>
        /// Returns one page as UserVM rows and reports the unpaged total through totalNumElements.
        /// </summary>
        private IEnumerable<UserVM> Search(int pageIndex, int pageSize, out int totalNumElements)
        {
            var result = FetchUsers(pageIndex, pageSize);

            totalNumElements = result.TotalRowCount;
            return result.Rows.Select(p => new UserVM(p));
        }

        /// <summary>
        /// Reloads one row from the database by id, and returns null when FetchUser returns null.
        /// </summary>
        private UserVM LoadItem(UserVM item)
        {
            User curUser = UserDataService.FetchUser(item.UserId, true);
            return curUser != null ? new UserVM(curUser) : null;
        }

        #endregion ManagedDataPageService Callbacks

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A snapshot of one User as display strings, computed once in the constructor. Later changes
    /// to the User are not reflected.
    /// </summary>
    public class UserVM : Library.Notifier
    {
        public UserVM(User user)
        {
            UserId = user.UserId;
            Username = user.UserName;
            // Status is cast to the AccountStatus enum before its name is looked up.
            AccountStatus = EnumNames.GetName((Objects.Data.Constants.AccountStatus)user.Status);
            // This line requires UserRole to be populated, since a null role throws here.
            Role = user.UserRole.Description;
            AccessLevel = EnumNames.GetName(user.AccessLevelTypeEnum);
            FirstName = user.FirstName;
            MiddleInitial = user.MiddleInitial;
            LastName = user.LastName;
            // Dates become timestamp strings through DateFormatter.
            LastAccessDate = DateFormatter.ToTimestamp(user.LastLoginDate);
            LastFailedLogin = DateFormatter.ToTimestamp(user.LastFailedLoginDate);
        }

        public int UserId { get; }

        public string Username { get; }

        public string AccountStatus { get; }

        public string AccessLevel { get; }

        public string Role { get; }

        public string FirstName { get; }

        public string MiddleInitial { get; }

        public string LastName { get; }

        public string LastAccessDate { get; }

        public string LastFailedLogin { get; }
    }
}
