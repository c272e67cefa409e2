/*
 * Drives a dialog for creating or editing a user role, made of a role name and a permission set.
 * The user builds the permission set by moving permissions between an available list and an
 * assigned list. The constructor chooses which permissions may be offered from the role id, then
 * loads the role's current name and permissions into the two lists. Every name change and every
 * move is revalidated through SetErrors, and CanAccept returns false while HasErrors is set.
 * OnAccept writes the trimmed name and the assigned permissions onto the role and saves it.
 */
using SelvaRa.Library;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;
using SelvaRa.Services.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class EditUserRoleDialogVM : DialogViewModel
    {
        #region Fields
        /// <summary>
        /// Ids of the two built-in roles. A role with either id gets a narrowed permission list and
        /// RestrictEditRoleName set to true. Any other id gets the full list.
        /// </summary>
        const int SupervisorRoleId = 2;
        const int OperatorRoleId = 3;
        /// <summary>
        /// Loaded once in the constructor and passed to every role-name validation, so names are
        /// checked against the roles as they stood when the dialog opened.
        /// </summary>
        private IEnumerable<UserRole> _existingRoles;
        /// <summary>
        /// Never null after construction, because a new UserRole is created when none is passed.
        /// OnAccept writes onto this same instance, so a role supplied by the caller is changed in
        /// place.
        /// </summary>
        private UserRole _editRole;
        #endregion

        #region Constructors
        public EditUserRoleDialogVM(UserRole editRole = null) : base()
        {
            // A null role, or one whose id is 0 or less, counts as new and gets the create title,
            // because editRole?.UserRoleId > 0 is false for null.
            Title = editRole?.UserRoleId > 0 ? DsResources.EditRole_EditUserRole : DsResources.EditRole_CreateUserRole;
            _existingRoles = UserRoleDataService.FetchAllUserRoles();
            _editRole = editRole ?? new UserRole();

            // Build the available permissions list
            List<SelectableItem<Permission>> availablePermissions;

            // The supervisor list is the operator list plus the signing and report-creation
            // permissions. Each branch sorts by display name so the available list starts out
            // alphabetical.
            if (_editRole.UserRoleId == SupervisorRoleId)
            {
                availablePermissions = Enum.GetValues(typeof(Permission))
                                                       .Cast<Permission>()
                                                       .Where(p => IsAvaliableSupervisorPermission(p))
                                                       .Select(p => new SelectableItem<Permission>(p, EnumNames.GetName(p))).ToList();
                availablePermissions.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
                RestrictEditRoleName = true;
            }
            else if (_editRole.UserRoleId == OperatorRoleId)
            {
                availablePermissions = Enum.GetValues(typeof(Permission))
                                                       .Cast<Permission>()
                                                       .Where(p => IsAvaliableOperatorPermission(p))
                                                       .Select(p => new SelectableItem<Permission>(p, EnumNames.GetName(p))).ToList();
                availablePermissions.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
                RestrictEditRoleName = true;
            }
            else
            {
                // Any role that is not built in, including a new one, may take every Permission
                // except None.
                availablePermissions = Enum.GetValues(typeof(Permission))
                                                       .Cast<Permission>()
                                                       .Where(p => p != Permission.None)
                                                       .Select(p => new SelectableItem<Permission>(p, EnumNames.GetName(p))).ToList();
                availablePermissions.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
                RestrictEditRoleName = false;
            }

            AvailablePermissions = new ObservableCollection<SelectableItem<Permission>>(availablePermissions);

            // Initialize the assigned roles list
            AssignedPermissions = new ObservableCollection<SelectableItem<Permission>>();

            // Must run after both collections, _existingRoles and _editRole are set. BindData
            // moves items from AvailablePermissions into AssignedPermissions, and its RoleName
            // assignment triggers validation that reads _existingRoles and _editRole.
            BindData(_editRole);

            AddStandardButtons();
        }
        #endregion

        #region DataProperties
        public string RoleName
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);

                // The value is stored untrimmed but validated trimmed, and OnAccept trims it again
                // before saving. The edited role's id is passed along with the existing roles.
                UserRoleValidation.ValidateRoleName(value?.Trim(),
                                                   _editRole?.UserRoleId,
                                                   out var error,
                                                   _existingRoles,
                                                   DsResources.RoleName);
                SetErrors(error);
            }
        }

        public bool RestrictEditRoleName
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value);
        }

        public ObservableCollection<SelectableItem<Permission>> AvailablePermissions { get; }

        public ObservableCollection<SelectableItem<Permission>> AssignedPermissions { get; }

        public ICommand AddPermissionsCommand
        {
            get
            {
                // Created on first read and cached in the notify-property store without raising a
                // change notification, so later reads return the same RelayCommand. Its CanExecute
                // follows whether any available item is selected.
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => AddPermissions(), p => CanAddPermissions);
                    SetNotifyProperty(command, Notifier.NotifyType.None);
                }
                return command;
            }
        }

        public ICommand RemovePermissionsCommand
        {
            get
            {
                // Cached the same way as AddPermissionsCommand. Its CanExecute follows whether any
                // assigned item is selected.
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => RemovePermissions(), p => CanRemovePermissions);
                    SetNotifyProperty(command, Notifier.NotifyType.None);
                }
                return command;
            }
        }

        #endregion

        #region Commands
        private bool CanAddPermissions => AvailablePermissions.Any(p => p.IsSelected);
        private void AddPermissions()
        {
            // Repeats the CanExecute test, so a direct call with nothing selected neither moves
            // items nor revalidates.
            if (!CanAddPermissions) { return; }

            MoveRoles(AvailablePermissions, AssignedPermissions);
            // The assigned set has changed, so it is revalidated after every move.
            ValidateAssignedPermissions();
        }

        private bool CanRemovePermissions => AssignedPermissions.Any(p => p.IsSelected);
        private void RemovePermissions()
        {
            if (!CanRemovePermissions) { return; }

            MoveRoles(AssignedPermissions, AvailablePermissions);
            ValidateAssignedPermissions();
        }
        #endregion

        #region Events
        public override bool CanAccept()
        {
            return !HasErrors;
        }

        protected override void OnAccept()
        {
            // Construct a user role object from the data.
            UserRole userRole = _editRole;
            // Name and permissions are written onto _editRole before saving. A failed save
            // therefore leaves that object already modified.
            userRole.Description = RoleName.Trim();
            UserRoleDataService.SetPermissions(userRole, AssignedPermissions.Select(p => p.Value));

            // Perform the save, if an error occurs, show the error message
            if (UserRoleDataService.SaveUserRole(userRole, ActiveSettings.Instance.CurrentUser, null))
            {
                // Closes with a true result only when SaveUserRole reports success. Otherwise the
                // error is shown and the dialog stays open for another attempt.
                Close(true);
            }
            else
            {
                var msg = DsResources.Error_SavingUserRole;
                DialogEventBus.ShowError(this, msg);
            }
        }
        #endregion

        #region Methods        
        /// <summary>
        /// Moves every selected item from sourceList into dstList, re-sorts dstList by name, and
        /// then selects the item now at the last moved item's old position in sourceList. This lets
        /// repeated moves continue down the list.
        /// </summary>
        private void MoveRoles(System.Collections.ObjectModel.Collection<SelectableItem<Permission>> sourceList,
                          System.Collections.ObjectModel.Collection<SelectableItem<Permission>> dstList)
        {
            // Clear the selection from the destination list
            foreach (var item in dstList)
            {
                // The moved items keep IsSelected true. Clearing the destination first means only
                // they are selected there afterwards.
                item.IsSelected = false;
            }

            // Find all selected items
            var selectedItems = sourceList.Where(p => p.IsSelected).ToList();

            // Remember the position of the last selected item for later
            int lastSelectedPosition = sourceList.IndexOf(selectedItems.LastOrDefault());

            // Transfer the selected items from the source to the destination list
            foreach (var item in selectedItems)
            {
                sourceList.Remove(item);
                dstList.Add(item);
            }

            // Sort the destination list
            SortPermissions(dstList);

            // Try to find an item in the source list that is at the same index as the last selected item in the source list
            lastSelectedPosition = Math.Min(sourceList.Count - 1, lastSelectedPosition);
            // Example: with five items and indexes 1 and 3 selected, the last position is 3. After
            // the two removals three items remain, so Math.Min(2, 3) gives 2 and the item first at
            // index 4 becomes selected. If nothing was selected, IndexOf(null) gives -1; if the
            // source is now empty, Count - 1 is -1. In both cases ElementAtOrDefault returns null
            // and nothing is selected.
            var itemAtPosition = sourceList.ElementAtOrDefault(lastSelectedPosition);

            // If we found an item, select it
            if (itemAtPosition != null) itemAtPosition.IsSelected = true;
        }

        private void BindData(UserRole userRole)
        {
            // _editRole is never null here, so this return is not reached from the constructor.
            if (userRole == null) { return; }

            // Bind the simple properties
            RoleName = userRole.Description;

            // Move any permissions that match in both lists
            foreach (var permission in userRole.UserRolePermissions)
            {
                // Matched by the enum's integer value against PermissionTypeId. A stored
                // permission absent from AvailablePermissions, such as one filtered out for a
                // built-in role, is skipped and is not in the set OnAccept saves.
                var assigned = AvailablePermissions.FirstOrDefault(p => (int)p.Value == permission.PermissionTypeId);
                if (assigned == null) continue;

                AvailablePermissions.Remove(assigned);
                AssignedPermissions.Add(assigned);
            }

            // Runs once both lists are filled, so a loaded role whose permission set fails
            // validation shows its errors as soon as the dialog opens.
            ValidateAssignedPermissions();
            SortPermissions(AssignedPermissions);
        }

        /// <summary>
        /// Runs the general permission-set check first. It then adds one more message when the
        /// edited role is the current user's own role and ManageRoles is not assigned. All messages
        /// are recorded under the AssignedPermissions name.
        /// </summary>
        private void ValidateAssignedPermissions()
        {
            // Validate the assigned permissions
            UserRoleValidation.ValidateRolePermissions(AssignedPermissions.Select(p => p.Value), out var error,
                                                      DsResources.Role);

            // If this is the role for the current user, and the Administration rights are being removed, give a warning
            if (ActiveSettings.Instance.CurrentUser?.UserRoleId == _editRole.UserRoleId
                && !AssignedPermissions.Any(p => p.Value == Permission.ManageRoles))
            {
                ((List<string>)error).Add(string.Format(DsResources.Validation_CannotRemovePermission, EnumNames.GetName(Permission.ManageRoles)));
            }

            SetErrors(error, nameof(AssignedPermissions));
        }

        /// <summary>
        /// Reorders the collection in place, because both permission properties are read-only and
        /// cannot be replaced. Example: [C, A, B] sorts to [A, B, C]. At i=0, A moves to the front,
        /// giving [A, C, B]. At i=1, B moves up, giving [A, B, C]. At i=2 the item already matches.
        /// </summary>
        private void SortPermissions(Collection<SelectableItem<Permission>> list)
        {
            var sortedList = list.ToList();
            sortedList.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));

            for (var i = 0; i < list.Count; i++)
            {
                var item = sortedList[i];
                if (item != list[i])
                {
                    list.Remove(item);
                    list.Insert(i, item);
                }
            }
        }

        /// <summary>
        /// Permissions offered for the built-in supervisor role: viewing, printing, exporting and
        /// signing results, protocols and reports, creating reports, import, archive load and the
        /// user-level Customize settings. The schema scripts seed role 2 with exactly these.
        /// </summary>
        private bool IsAvaliableSupervisorPermission(Permission p)
        {
            switch (p)
            {
                case Permission.SignUserProtocol:
                case Permission.SignCalibration:
                case Permission.SignValidation:
                case Permission.SignVerification:
                case Permission.SignUserResultReports:
                case Permission.CreateUserResultReports:
                    return true;

                default:
                    // Anything outside the supervisor-only cases falls through to the operator
                    // list, so the supervisor set contains every operator permission.
                    return IsAvaliableOperatorPermission(p);
            };
        }
        /// <summary>
        /// Permissions offered for the built-in operator role: those of the supervisor less signing
        /// and the management of reports (creating them). The schema scripts seed role 3 with
        /// exactly these.
        /// </summary>
        private bool IsAvaliableOperatorPermission(Permission p)
        {
            switch (p)
            {
                case Permission.ImportDataFile:
                case Permission.LoadArchiveFile:
                case Permission.PrintArchiveData:
                case Permission.ExportArchiveData:
                case Permission.ViewProtocolSignatures:
                case Permission.ViewUserResultHistory:
                case Permission.ExportUserResultHistory:
                case Permission.PrintUserResultHistory:
                case Permission.ViewCalibrationHistory:
                case Permission.ExportCalibrationHistory:
                case Permission.PrintCalibrationHistory:
                case Permission.ViewValidationHistory:
                case Permission.ExportValidationHistory:
                case Permission.PrintValidationHistory:
                case Permission.ViewVerificationHistory:
                case Permission.ExportVerificationHistory:
                case Permission.PrintVerificationHistory:
                case Permission.ViewUserResultReports:
                case Permission.ExportUserResultReports:
                case Permission.PrintUserResultReports:
                case Permission.CustomizeUserLocale:
                case Permission.CustomizeUserExportTypes:
                case Permission.CustomizeUserExportPath:
                case Permission.CustomizeUserExportPrefix:
                case Permission.CustomizeUserPrintOptions:
                case Permission.CustomizeUserReportHeader:
                case Permission.CustomizeUserDefaultReportGraphs:
                case Permission.CustomizeUserDisplayedAppData:
                case Permission.CustomizeUserDisplayedPrintData:
                case Permission.CustomizeUserDisplayedExportData:
                case Permission.CustomizeImportUtcOffset:
                    return true;

                default:
                    // Every other value, None included, is withheld from the operator role.
                    return false;
            };
        }
        #endregion
    }
}
