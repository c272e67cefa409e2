/*
 * Provides the view model for the dialog that creates, edits or shows one user account, including
 * the first administrator created while DataGuard is being activated. The constructor picks a Mode
 * from whether the user is new, whether DataGuard is enabled, and the current user's permissions.
 * The Can* properties derived from that mode and those permissions gate each setter and each save
 * step. Property setters run validation as values change and fill names from the directory, and
 * the validation errors decide whether Accept is enabled. OnAccept writes the allowed fields back,
 * asks for an e-signature before a password change, and saves the user or, on activation, the
 * system configuration.
 */
using SelvaRa.Localization;
using SelvaRa.Library;
using SelvaRa.Library.Imaging;
using SelvaRa.Library.Localization;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Library.Windows.ActiveDirectory;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SelvaRa.ViewModels.Events;
using SelvaRa.Library.Security;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class EditUserDialogVM : DialogViewModel
    {
        #region Dependencies

        /// <summary>
        /// The user being edited. OnAccept writes accepted values straight into this same instance
        /// before saving it.
        /// </summary>
        private readonly User _editUser;
        private readonly UserValidation _userValidation;
        private readonly PasswordValidation _passwordValidation;
        /// <summary>
        /// Fixed in the constructor. It decides whether the authentication mode can be picked,
        /// whether Accept is shown, and whether OnAccept saves config or the user.
        /// </summary>
        private readonly Mode _editMode;
        /// <summary>
        /// True when an existing user is the logged-in user. It blocks status, role and
        /// access-level changes and relaxes the password-change signature rules.
        /// </summary>
        private bool _isSelfEdit;
        /// <summary>
        /// Lets directory defaults be applied only on the first switch to Active Directory. After
        /// that, toggling modes leaves the typed username and domain alone.
        /// </summary>
        private bool _isInitialSwitchToAD;
        /// <summary>
        /// Set by the name setters. While true and the names are not all blank, SetDefaultFullName
        /// leaves the names as the user typed them.
        /// </summary>
        private bool _userEditedFullName;
        /// <summary>
        /// Set only when an image is picked through SelectSignatureImageCommand, and passed to
        /// SaveUser as imageChanged.
        /// </summary>
        private bool _signatureImageChanged;
        /// <summary>
        /// The user's own access-level item collection, taken in BindData. BindAccessLevelItems
        /// reads it again after the items dialog returns.
        /// </summary>
        private IEnumerable<UserAccessLevelItem> _accessLevelItems;
        #endregion

        #region Constructors

        /// <summary>
        /// Edits the given user, or creates it when it is new. A new user made while DataGuard is
        /// not yet enabled is the first administrator of its activation, who also picks the
        /// authentication mode.
        /// </summary>
        public EditUserDialogVM(User user)
            : base(user.IsNew ? DsResources.DsAuditEvent_AddUser : DsResources.DsAuditEvent_EditUser)
        {
            _editUser = user;
            var config = ConfigDataService.FetchDataGuardConfig();
            _userValidation = new UserValidation(config, UserDataService.FetchUsersForValidation());
            _passwordValidation = new PasswordValidation(config);
            // This must be set before _editMode, because the Can* properties used there read
            // _isSelfEdit.
            _isSelfEdit = !user.IsNew && user.UserId == ActiveSettings.Instance.CurrentUser?.UserId;
            // A new user becomes Create when DataGuard is enabled and Activation otherwise. An
            // existing user is EditUser if anything at all may be changed (self, status, role,
            // access level or password permission), and ViewOnly otherwise.
            _editMode = user.IsNew
                ? (ActiveSettings.Instance.IsDataGuardEnabled ? Mode.Create : Mode.Activation)
                : (_isSelfEdit || CanChangeStatus || CanChangeRole || CanChangeAccessLevel || ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.ChangeUserPassword)
                    ? Mode.EditUser : Mode.ViewOnly);

            AvailableRoles = UserRoleDataService.FetchAllUserRoles().Select(p => new SelectableItem<int>(p.UserRoleId, p.Description)).ToList();
            AvailableStatuses = Enum.GetValues(typeof(Objects.Data.Constants.AccountStatus)).Cast<Objects.Data.Constants.AccountStatus>()
                .Select(p => new SelectableItem<Objects.Data.Constants.AccountStatus>(p, EnumNames.GetName(p))).ToList();
            AvailableAccessLevels = Enum.GetValues(typeof(Objects.Data.Constants.AccessLevelType)).Cast<Objects.Data.Constants.AccessLevelType>()
                .Select(p => new SelectableItem<Objects.Data.Constants.AccessLevelType>(p, EnumNames.GetName(p))).ToList();

            // This must be true before BindData. In Activation mode the first switch to Active
            // Directory then fills the current Windows user and domain.
            _isInitialSwitchToAD = true;
            // Stores the system's authentication mode directly rather than through the setter, so
            // its validation, directory lookups and defaulting do not run before the fields are
            // bound.
            SetNotifyProperty(ActiveSettings.Instance.AuthenticationMode == Objects.Data.Constants.AuthenticationMode.SelvaRa, NotifyType.None, nameof(UseSelvaRaAuthentication));
            UsernameLabel = UseSelvaRaAuthentication ? DsResources.UserID : DsResources.WindowsUsername;
            BindData(user);

            // ViewOnly hides Accept entirely. Every other mode shows it as Save.
            AddStandardButtons(acceptText: _editMode == Mode.ViewOnly ? null : DsResources.btn_Save, showAccept: _editMode != Mode.ViewOnly);
        }

        #endregion

        #region Public Bound Properties

        public bool UseSelvaRaAuthentication
        {
            get { return GetNotifyProperty<bool>(); }
            // The order matters. Domain and Username are validated before SetDefaultFullName,
            // because that method checks their errors to decide whether to query the directory.
            // SetDefaultUsernameAndDomain then goes through the Username and Domain setters, which
            // validate and default again.
            set
            {
                SetNotifyProperty(value);
                OnPropertyChanged(nameof(CanEditPassword));
                // The wait cursor covers the directory lookups done by the defaulting calls below.
                Mouse.OverrideCursor = Cursors.Wait;
                ValidateDomain();
                ValidateUsername();
                ValidatePasswords();
                SetDefaultFullName();
                SetDefaultUsernameAndDomain();

                Mouse.OverrideCursor = null;
                UsernameLabel = value ? DsResources.UserID : DsResources.WindowsUsername;
            }
        }
        private bool UseActiveDirectoryAuthentication { get { return !UseSelvaRaAuthentication; } }
        public bool CanEditAuthenticationMode { get { return _editMode == Mode.Activation; } }
        public bool CanEditUsername { get { return _editUser.IsNew; } }
        public bool CanEditFullName { get { return _editUser.IsNew; } }
        public bool CanChangeStatus { get { return !_isSelfEdit && ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.ChangeUserStatus); } }
        public bool CanChangeRole { get { return !_isSelfEdit && ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.ChangeUserRole); } }
        public bool CanChangeAccessLevel { get { return !_isSelfEdit && ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.ChangeUserAccessLevel); } }
        public bool CanEditPassword { get { return UseSelvaRaAuthentication && (_isSelfEdit || ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.ChangeUserPassword)); } }
        public bool CanSetPasswordToExpired { get { return !CanEditAuthenticationMode && UseSelvaRaAuthentication && !_isSelfEdit && ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.ChangeUserPassword); } }

        public string UsernameLabel
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }

        public string Username
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                // Spaces are removed anywhere in the value, so "j smith" is stored as "jsmith". A
                // null value stays null.
                SetNotifyProperty(value?.Replace(" ", ""));
                ValidateUsername();
                SetDefaultFullName();
            }
        }

        public string Domain
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                // Domain is validated before Username because Active Directory username validation
                // takes the domain as input.
                SetNotifyProperty(value);
                ValidateDomain();
                ValidateUsername();
                SetDefaultFullName();
            }
        }

        /// <summary>
        /// Applies only in Active Directory mode, and only once. For a new user on the first switch
        /// it always fills the current NetBIOS domain; in Activation mode it also fills the current
        /// Windows username and names. The flag is cleared on every Active Directory call,
        /// including for existing users.
        /// </summary>
        private void SetDefaultUsernameAndDomain()
        {
            if (UseActiveDirectoryAuthentication)
            {
                if (_isInitialSwitchToAD && _editUser.IsNew)
                {
                    if (_editMode == Mode.Activation)
                    {
                        var currentUser = DirectoryUtility.GetCurrentUser();

                        Username = DirectoryUtility.GetCurrentUsername();
                        // The names are written without their setters, so _userEditedFullName
                        // stays false and later lookups may still replace them.
                        SetNotifyProperty(currentUser?.GivenName, nameof(FirstName));
                        SetNotifyProperty(currentUser?.MiddleName, nameof(MiddleInitial));
                        SetNotifyProperty(currentUser?.Surname, nameof(LastName));

                    }
                    Domain = DirectoryUtility.GetCurrentNetBios();
                }

                _isInitialSwitchToAD = false;
            }
        }

        /// <summary>
        /// Recomputes the names unless the user has typed one. Blank names count as not typed and
        /// reset the flag. For example, after FirstName "Ann" is typed, changing Username keeps
        /// "Ann"; once all three names are cleared, the next Username change fills them again.
        /// </summary>
        private void SetDefaultFullName()
        {
            var areNamesBlank =
                    string.IsNullOrWhiteSpace(FirstName) &&
                    string.IsNullOrWhiteSpace(MiddleInitial) &&
                    string.IsNullOrWhiteSpace(LastName);

            if (!_userEditedFullName || areNamesBlank)
            {
                _userEditedFullName = false;

                // The directory is queried only when Username and Domain currently have no errors,
                // so a half-typed name does not trigger a lookup. Otherwise, including in SelvaRa
                // mode, the names are emptied.
                if (UseActiveDirectoryAuthentication && !PropertiesWithErrors.Any(p => p == nameof(Username) || p == nameof(Domain)))
                {
                    var foundUser = DirectoryUtility.GetUser(Domain, Username);

                    // These are written without the public setters, so a default is never mistaken
                    // for user input.
                    SetNotifyProperty(foundUser.GivenName, nameof(FirstName));
                    SetNotifyProperty(foundUser.MiddleName, nameof(MiddleInitial));
                    SetNotifyProperty(foundUser.Surname, nameof(LastName));

                    ValidateNames();
                }
                else
                {
                    SetNotifyProperty(string.Empty, nameof(FirstName));
                    SetNotifyProperty(string.Empty, nameof(MiddleInitial));
                    SetNotifyProperty(string.Empty, nameof(LastName));
                    ValidateNames();
                }
            }
        }

        public string FirstName
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                SetNotifyProperty(value);
                ValidateNames();
                // Any direct edit marks the names as user-owned. This protects them from
                // SetDefaultFullName until all three are blank again.
                _userEditedFullName = true;
            }
        }

        public string MiddleInitial
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                SetNotifyProperty(value);
                ValidateNames();
                _userEditedFullName = true;
            }
        }

        public string LastName
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                SetNotifyProperty(value);
                ValidateNames();
                _userEditedFullName = true;
            }
        }

        public IEnumerable<SelectableItem<int>> AvailableRoles { get; }
        public SelectableItem<int> UserRole
        {
            get => GetNotifyProperty<SelectableItem<int>>();
            set
            {
                // A value is stored only with permission. The change notification is raised either
                // way, so a bound selector that was changed without permission shows the stored
                // value again.
                if (CanChangeRole)
                    SetNotifyProperty(value, NotifyType.LogicalValidation);
                
                OnPropertyChanged(nameof(UserRole));
            }
        }

        public IEnumerable<SelectableItem<Objects.Data.Constants.AccountStatus>> AvailableStatuses { get; }
        public SelectableItem<Objects.Data.Constants.AccountStatus> AccountStatus
        {
            get => GetNotifyProperty<SelectableItem<Objects.Data.Constants.AccountStatus>>();
            set
            {
                // This follows the same rule as UserRole: without permission the change is dropped
                // and the binding refreshes to the stored status.
                if (CanChangeStatus)
                    SetNotifyProperty(value, NotifyType.LogicalValidation);

                OnPropertyChanged(nameof(AccountStatus));
            }
        }

        public IEnumerable<SelectableItem<Objects.Data.Constants.AccessLevelType>> AvailableAccessLevels { get; }
        public SelectableItem<Objects.Data.Constants.AccessLevelType> AccessLevel
        {
            get => GetNotifyProperty<SelectableItem<Objects.Data.Constants.AccessLevelType>>();
            set
            {
                // Changing the level re-filters the listed items and rechecks that a non-Global
                // level has at least one item.
                if (CanChangeAccessLevel)
                {
                    SetNotifyProperty(value, NotifyType.LogicalValidation);
                    BindAccessLevelItems();
                    ValidateAccessLevel();
                }

                // These are raised even when the change was rejected, because both derived
                // properties depend on AccessLevel.
                OnPropertyChanged(nameof(AccessLevel));
                OnPropertyChanged(nameof(CanEditAccessLevelItems));
                OnPropertyChanged(nameof(ShowAccessLevelItems));
            }
        }
        public IEnumerable<string> AccessLevelItems
        {
            get => GetNotifyProperty<IEnumerable<string>>();
            private set { SetNotifyProperty(value); }
        }

        public bool SetPasswordToExpired
        {
            get => GetNotifyProperty<bool>();
            set
            {
                // This is gated by CanEditPassword. OnAccept applies the value to an existing user
                // only when CanSetPasswordToExpired holds, and to a new user only in SelvaRa mode.
                if (CanEditPassword)
                {
                    SetNotifyProperty(value, NotifyType.LogicalValidation);
                }

                OnPropertyChanged(nameof(SetPasswordToExpired));
            }
        }

        public SecureString Password1
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                // Each password box revalidates both fields, because the confirmation check
                // compares Password1 with Password2.
                SetNotifyProperty(value);
                ValidatePasswords();
            }
        }

        public SecureString Password2
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value);
                ValidatePasswords();
            }
        }

        public bool HasExistingPassword
        {
            get { return !_editUser.IsNew; }
        }

        /// <summary>
        /// A new user always counts as a password change. An existing user counts only when either
        /// box has text, so with both boxes empty no password errors are raised and OnAccept does
        /// not ask for a signature.
        /// </summary>
        private bool IsPasswordChanged => _editUser.IsNew || Password1?.Length > 0 || Password2?.Length > 0;

        public ICommand EditAccessLevelItemsCommand
        {
            get
            {
                // The command is built on first read and kept in the notify-property store, so
                // later reads return the same instance.
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(p => EditAccessLevelItems(), p => CanChangeAccessLevel);
                    SetNotifyProperty(command, NotifyType.LogicalValidation);
                }
                return command;
            }
        }

        #endregion

        #region Command Implementations

        protected override void OnCancel()
        {
            base.OnCancel();
        }

        public override bool CanAccept()
        {
            // Errors set by the Validate* methods and the setters feed HasErrors, so Accept stays
            // disabled while any field is invalid.
            return !HasErrors;
        }

        protected override void OnAccept()
        {
            // The hasher and password changer used for both the new-user history entry and the
            // existing-user password change.
            var passwordService = new PasswordService(null);
            bool activation = _editMode == Mode.Activation;

            // On activation, the chosen authentication mode is written to the system config. This
            // method never calls SaveUser in this mode, because the final save is skipped when
            // activation is true.
            if (activation)
            {
                SystemConfig systemConfig = ConfigDataService.FetchSystemConfig();
                systemConfig.AuthenticationMode = (int)(UseSelvaRaAuthentication ? Objects.Data.Constants.AuthenticationMode.SelvaRa : Objects.Data.Constants.AuthenticationMode.ActiveDirectory);
                if (!ConfigDataService.SaveConfig(systemConfig, ActiveSettings.Instance.CurrentUser))
                {
                    DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError);
                    return;
                }
            }
            else
                UseSelvaRaAuthentication = ActiveSettings.Instance.AuthenticationMode == Objects.Data.Constants.AuthenticationMode.SelvaRa;

            User user = _editUser;

            // A new user takes every field from the dialog. The permission gates apply only to
            // existing users.
            if (_editUser.IsNew)
            {
                user.UserName = Username;
                user.FirstName = FirstName;
                user.MiddleInitial = MiddleInitial;
                user.LastName = LastName;

                if (UseActiveDirectoryAuthentication)
                    user.Domain = Domain;

                user.Status = (short)AccountStatus.Value;
                user.UserRoleId = UserRole.Value;
                user.AccessLevelType = (int)AccessLevel.Value;
                user.ForcePasswordExpiration = UseSelvaRaAuthentication && SetPasswordToExpired;
                // The creator is recorded so a user without ViewUserList still sees the accounts they added.
                user.CreatedById = ActiveSettings.Instance.CurrentUser?.UserId;
                // Only in SelvaRa mode is a single hashed password entry seeded. Directory users
                // get no password history.
                user.UserPasswordHistories.Clear();

                if (UseSelvaRaAuthentication)
                    user.UserPasswordHistories.Add(new UserPasswordHistory()
                    {
                        CreatedDate = DateTimeOffset.Now,
                        User = user,
                        Password = passwordService.GetPasswordHash(Password1)
                    });
                // A new user gets an image only if one was picked or bound. Otherwise the user
                // keeps whatever Image it already has.
                if (SignatureImageBytes != null)
                {
                    Image newImage = new Image { ImageBytes = SignatureImageBytes };
                    user.Image = newImage;
                }
            }
            else
            {
                // Each field is written only when the current user may change it, so values shown
                // in a locked control are never saved.
                if (CanChangeStatus)    user.Status = (short)AccountStatus.Value;
                if (CanChangeRole)      user.UserRoleId = UserRole.Value;
                if (CanChangeAccessLevel)   user.AccessLevelType = (int)AccessLevel.Value;
                if (CanSetPasswordToExpired)   user.ForcePasswordExpiration = SetPasswordToExpired;

                // There are three image cases: replace the bytes of an existing image, attach a
                // new image, or, when no bytes are held, detach the stored image.
                if (SignatureImageBytes != null && user.ImageId != null)
                    user.Image.ImageBytes = SignatureImageBytes;
                else if (SignatureImageBytes != null)
                {
                    Image newImage = new Image { ImageBytes = SignatureImageBytes };
                    user.Image = newImage;
                }
                else if (user.ImageId != null)
                {
                    user.ImageId = null;
                    user.Image = null;
                }

                if (CanEditPassword && IsPasswordChanged)
                {
                    var permissionRequired = Objects.Data.Constants.Permission.ChangeUserPassword;
                    User requiredSigner = null;

                    // Another user's password needs a signer holding ChangeUserPassword. A
                    // self-edit needs the user themselves as signer, with no permission, and is
                    // allowed even if their password has expired.
                    if (_isSelfEdit)
                    {
                        // self-edit requires challenge but can ignore expiration and doesn't require specific permission
                        permissionRequired = Objects.Data.Constants.Permission.None;
                        requiredSigner = user;
                    }

                    var signatureRequest = new SignatureRequest(Objects.Data.Constants.SignatureActionType.ChangePassword, permissionRequired)
                    {
                        IgnoreExpiredPassword = _isSelfEdit // if editing self, they can change even if it is expired
                    };
                    signatureRequest.RequiredSigner = requiredSigner;

                    // open e-sig dialog
                    var result = DialogEventBus.GetSignature(this, signatureRequest);
                    // Cancelling or failing the signature returns without saving or closing, so
                    // the dialog stays open with its values intact.
                    if (result == true)
                    {
                        var signer = signatureRequest.Response;
                        string errors;

                        // The signer's user name is passed along with the target user. On failure
                        // the service's error text is shown and nothing is saved.
                        if (!passwordService.ChangePassword(signer.Signer.UserName, user, Password1, out errors))
                        {
                            DialogEventBus.ShowError(this, errors);
                            return;
                        }
                    }
                    else
                        return;
                }
            }

            // The user is saved only outside activation. A failed save keeps the dialog open.
            if (!activation && !UserDataService.SaveUser(user, ActiveSettings.Instance.CurrentUser, imageChanged: _signatureImageChanged))
            {
                DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError);
                return;
            }

            // Closing with true happens only after every required step has succeeded.
            Close(true);
        }

        public bool ShowAccessLevelItems
        {
            // This is true for every level except Global, including when no level is set.
            get => AccessLevel?.Value != Objects.Data.Constants.AccessLevelType.Global;
        }

        public bool CanEditAccessLevelItems
        {
            get => CanChangeAccessLevel && AccessLevel?.Value != Objects.Data.Constants.AccessLevelType.Global;
        }

        /// <summary>
        /// Writes the selected level onto the user before opening the items dialog, so the dialog
        /// works on items for that level. After a confirmed edit, the list and its non-empty check
        /// are refreshed.
        /// </summary>
        private void EditAccessLevelItems()
        {
            if (!CanChangeAccessLevel)
                return;

            _editUser.AccessLevelType = (int)AccessLevel.Value;

            if (DialogEventBus.EditUserAccessLevelItems(this, _editUser))
            {
                BindAccessLevelItems();
                ValidateAccessLevel();
            }
        }

        #endregion
        #region Signature Image

        /// <summary>
        /// The stored form of the signature. OnAccept saves it, and SignatureImage is derived from
        /// it.
        /// </summary>
        public byte[] SignatureImageBytes { get; set; }

        public BitmapSource SignatureImage 
        {
            // The bitmap is decoded again on every read, and is null when no bytes are held.
            get { return SignatureImageBytes != null ? ImageUtility.LoadBitmap(SignatureImageBytes) : null; }
            set
            {
                // Any assigned bitmap is re-encoded as JPEG, and null clears the bytes. OnAccept
                // then treats null bytes as a removal for an existing user.
                SignatureImageBytes = value == null ? null : ImageUtility.GetRawImage(value, new JpegBitmapEncoder());
                SetNotifyProperty(value);
                OnPropertyChanged(nameof(SignatureImage));
            }
        }

        #region Select Signature Image Command

        public ICommand SelectSignatureImageCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(p =>
                    {
                        // A single existing file is required. The filter offers common image
                        // types, with "All Files" as a fallback.
                        var fileArgs = new OpenFileDialogEventArgs
                        {
                            AddExtension = false,
                            CheckFileExists = true,
                            CheckPathExists = true,
                            Multiselect = false,
                            Filter = "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tiff|All Files|*.*",
                            Title = DsResources.SelectSignatureFile
                        };

                        var result = DialogEventBus.SelectFile(this, fileArgs);
                        if (result == true)
                        {
                            var imageFile = fileArgs.FileName;
                            try
                            {
                                // Loading or cropping failures, such as a file that is not an
                                // image, are caught below. They are logged and shown, and the
                                // current image is left unchanged.
                                var sourceImage = new BitmapImage(new Uri(imageFile));

                                var imageSelectionVM = new ImageSelectionDialogViewModel(DsResources.HighlightTheSignature, sourceImage, 252, 34);
                                ViewModelEventBus.SelectImage(this, imageSelectionVM);
                                result = imageSelectionVM.DialogResult;
                                if (result == true)
                                {
                                    // The image is replaced only when the selection dialog returns
                                    // true. Only then is the change flagged for SaveUser.
                                    SignatureImage = imageSelectionVM.CreateCroppedAndScaledImage();
                                    _signatureImageChanged = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(this, "Failed to load image from file.", ex);
                                DialogEventBus.ShowError(this, DsResources.InvalidImageFile);
                            }
                        }
                    });
                    SetNotifyProperty(command, NotifyType.LogicalValidation);
                }
                return command;
            }
        }

        #endregion
        #region Clear Signature Image Command

        public ICommand ClearSignatureImageCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    // Clearing goes through the SignatureImage setter, so the bytes become null.
                    // The command is enabled only while an image is shown.
                    command = new RelayCommand(p =>
                    {
                        SignatureImage = null;
                    }, p => SignatureImage != null);
                    SetNotifyProperty(command, NotifyType.LogicalValidation);
                }
                return command;
            }
        }

        #endregion

        #endregion
        #region Binding and Validation

        /// <summary>
        /// Binds each field with NotifyType.All without going through its setter. This keeps
        /// _userEditedFullName false and avoids directory lookups. All fields are validated at the
        /// end, so errors show and Accept is disabled from the start.
        /// </summary>
        private void BindData(User user)
        {
            // bind User fields
            if (user == null) return;

            SetNotifyProperty(user.Domain, NotifyType.All, nameof(Domain));
            SetNotifyProperty(user.UserName, NotifyType.All, nameof(Username));
            SetNotifyProperty(user.FirstName, NotifyType.All, nameof(FirstName));
            SetNotifyProperty(user.MiddleInitial, NotifyType.All, nameof(MiddleInitial));
            SetNotifyProperty(user.LastName, NotifyType.All, nameof(LastName));
            // Assigned through the setter so SignatureImageBytes is filled from the stored image.
            SignatureImage = ImageUtility.LoadBitmap(user.Image?.ImageBytes);
            SetNotifyProperty(SignatureImage, NotifyType.All, nameof(SignatureImage));

            // An unknown or unset role falls back to the first available role.
            var userRole = AvailableRoles.FirstOrDefault(p => p.Value == user.UserRoleId) ?? AvailableRoles.FirstOrDefault();
            SetNotifyProperty(userRole, NotifyType.All, nameof(UserRole));

            // A status value not found among the enum values falls back to Active.
            var currentStatus = AvailableStatuses.FirstOrDefault(p => (int)p.Value == user.Status) ?? new SelectableItem<Objects.Data.Constants.AccountStatus>(Objects.Data.Constants.AccountStatus.Active, EnumNames.GetName(Objects.Data.Constants.AccountStatus.Active));
            SetNotifyProperty(currentStatus, NotifyType.All, nameof(AccountStatus));

            // Uses First, so the stored access level must match one of the enum values.
            var currentLevel = AvailableAccessLevels.First(p => Equals(p.Value, (Objects.Data.Constants.AccessLevelType)user.AccessLevelType));
            SetNotifyProperty(currentLevel, NotifyType.All, nameof(AccessLevel));

            _accessLevelItems = user.UserAccessLevelItems;
            BindAccessLevelItems();

            ValidateUsername();
            ValidateDomain();
            ValidateNames();
            ValidatePasswords();
            ValidateAccessLevel();
        }

        /// <summary>
        /// Lists descriptions of the items matching the current level, skipping those marked for
        /// deletion. Global or any other level gives null, as does a user with no item collection.
        /// </summary>
        private void BindAccessLevelItems()
        {
            switch (AccessLevel.Value)
            {
                case Objects.Data.Constants.AccessLevelType.Region:
                    AccessLevelItems =
                        _accessLevelItems?.Where(p => p.RegionId != null && !p.IsMarkedForDeletion)
                        .Select(p => p.Region.Description)
                        .ToList();
                    break;
                case Objects.Data.Constants.AccessLevelType.Site:
                    AccessLevelItems =
                        _accessLevelItems?.Where(p => p.SiteId != null && !p.IsMarkedForDeletion)
                        .Select(p => p.Site.Description)
                        .ToList();
                    break;
                case Objects.Data.Constants.AccessLevelType.Location:
                    AccessLevelItems =
                        _accessLevelItems?.Where(p => p.LocationId != null && !p.IsMarkedForDeletion)
                        .Select(p => p.Location.Description)
                        .ToList();
                    break;
                case Objects.Data.Constants.AccessLevelType.Analyzer:
                    AccessLevelItems =
                        _accessLevelItems?.Where(p => p.AnalyzerId != null && !p.IsMarkedForDeletion)
                        .Select(p => StringFormat.Analyzer(p.Analyzer))
                        .ToList();
                    break;
                default:
                    AccessLevelItems = null;
                    break;
            }
        }

        /// <summary>
        /// Only a new user's username is checked, against the validator for the current
        /// authentication mode and excluding this user's own id. An empty list clears any earlier
        /// error.
        /// </summary>
        private void ValidateUsername()
        {
            var validationErrors = new List<string>();

            if (CanEditUsername)
            {
                if (UseSelvaRaAuthentication)
                {
                    if (!_userValidation.ValidateDSUserName(Username, _editUser.UserId, out var errors, DsResources.UserID))
                        validationErrors.AddRange(errors);
                }
                else
                {
                    if (!_userValidation.ValidateADUserName(Domain, Username, _editUser.UserId, out var error, DsResources.WindowsUsername))
                        validationErrors.Add(error);
                }
            }
            SetErrors(validationErrors, nameof(Username));
        }

        private void ValidateDomain()
        {
            var validationErrors = new List<string>();

            // The domain is checked only in Active Directory mode. In SelvaRa mode any earlier
            // domain error is cleared.
            if (UseActiveDirectoryAuthentication && !UserValidation.ValidateDomainName(Domain, out var domainNameError, DsResources.NetworkDomain))
                validationErrors.Add(domainNameError);

            SetErrors(validationErrors, nameof(Domain));
        }

        private void ValidateNames()
        {
            if (CanEditFullName)
            {
                // The full-name check is attached to all three name fields, so a failing full
                // name, for example a duplicate, marks each of them.
                _userValidation.ValidateFullName(FirstName, MiddleInitial, LastName, _editUser.UserId, out var fullNameError, DsResources.ValidationField_FullName);

                _userValidation.ValidateFirstName(FirstName, out var firstNmError);
                SetErrors(new[] { firstNmError, fullNameError }, nameof(FirstName));

                _userValidation.ValidateMiddleName(MiddleInitial, out var middleNmError);
                SetErrors(new[] { middleNmError, fullNameError }, nameof(MiddleInitial));

                _userValidation.ValidateLastName(LastName, out var lastNameError);
                SetErrors(new[] { lastNameError, fullNameError }, nameof(LastName));
            }
            else
            {
                ResetErrors(nameof(FirstName));
                ResetErrors(nameof(MiddleInitial));
                ResetErrors(nameof(LastName));
            }

            // Accept's enabled state is re-queried because name errors change HasErrors.
            RelayCommand<object>.RequeryCanExecute(AcceptCommand);
        }

        private void ValidatePasswords()
        {
            // The rule for new passwords applies to Password1. Password2 is checked only for
            // matching. When no change applies, both fields' errors are cleared.
            if (CanEditPassword && IsPasswordChanged)
            {
                _passwordValidation.ValidateNewPassword(Password1, out var errors1);
                SetErrors(errors1, nameof(Password1));

                _passwordValidation.ValidateConfirmPassword(Password1, Password2, out var error);
                SetErrors(error, nameof(Password2));
            }
            else
            {
                ResetErrors(nameof(Password1));
                ResetErrors(nameof(Password2));
            }
        }

        private void ValidateAccessLevel()
        {
            // A non-Global level that may be edited needs at least one item. For example, Site
            // with an empty list sets the "cannot be empty" error on AccessLevelItems, and an
            // empty error string clears it.
            if (CanEditAccessLevelItems && AccessLevel?.Value != Objects.Data.Constants.AccessLevelType.Global)
            {
                string error = string.Empty;
                if (AccessLevelItems.Count() == 0)
                    error = string.Format(LibraryResources.DataValidation_CannotBeEmpty, DsResources.AccessLevel);

                SetErrors(error, nameof(AccessLevelItems));
            }
            else
                ResetErrors(nameof(AccessLevelItems));
        }

        #endregion

        /// <summary>
        /// The dialog's fixed behaviour, chosen once in the constructor.
        /// </summary>
        private enum Mode
        {
            /// <summary>
            /// A new user created while DataGuard is not yet enabled. This is the only mode where
            /// the authentication mode can be changed.
            /// </summary>
            Activation, // they haven't made their first pick yet when activating system
            Create,
            EditUser,
            ViewOnly
        }
    }
}
