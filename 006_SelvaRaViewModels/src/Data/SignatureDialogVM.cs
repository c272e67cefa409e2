/*
 * Runs a signature dialog from a SignatureRequest. The constructor fills workflow progress, the
 * action list, the signer identity, the reason list and the buttons, then validates once so empty
 * fields start with errors. Property setters rerun their own validators, and CanAccept is just the
 * absence of errors. OnAccept authenticates the user, checks the selected action's permissions and
 * the request's optional validator, then writes a SignatureResponse to the request and closes.
 * When the password is expired and the request does not ignore that, the dialog switches to
 * new-password mode, and the next accept changes the password before responding. SignatureVM
 * separately turns a stored Signature into display strings.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Library.Windows.ActiveDirectory;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Extensions;
using SelvaRa.Objects.Events;
using SelvaRa.Services;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.Database;
using SelvaRa.Services.Validation;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Data
{
    public class SignatureDialogVM : DialogViewModel
    {
        #region Init
        public const int MAX_COMMENT_LENGTH = 160;
        public const int MAX_REASON_LENGTH = 25;
        /// <summary>
        /// Static, so every dialog instance shares it. AuthenticateUser sets it on success,
        /// superuser, password-of-the-day and expired results, and the next dialog reads it when
        /// ReuseLastDataGuardID is on and no signer is required.
        /// </summary>
        private static User _previousUser;
        private SignatureRequest _request;
        /// <summary>
        /// Built only when custom reasons are shown and the user may manage settings. It holds the
        /// configured reasons followed by CommentReason as the last entry.
        /// </summary>
        private List<string> SigReasons { get; set; }
        /// <summary>
        /// Created from the DataGuard config on the first accept that needs a password change, and
        /// reused by later ones.
        /// </summary>
        private PasswordValidation _passwordValidation;
        /// <summary>
        /// The authenticated user kept from the first accept, so the second accept in new-password
        /// mode can change that user's password without authenticating again.
        /// </summary>
        private User _signer;
        private SecureString _signerPassword;


        public SignatureDialogVM(SignatureRequest request) : base(request.DialogTitle ?? DsResources.SignatureRequired)
        {
            _request = request;
            CanMinimize = true;
            RequestTitle = request.RequestTitle;
            if (request.WorkflowStatus != null)
            {
                var status = request.WorkflowStatus;
                var workflow = status.Workflow;
                ShowReviews = (workflow.RequiredReviews > 0);
                IsReviewComplete = status.IsReviewComplete;

                // A finished review count can exceed the requirement, so the required figure is
                // replaced by the actual count. For example, 3 reviews against 2 required show "(3
                // / 3)", while 1 of 2 shows "(1 / 2)".
                if (IsReviewComplete)
                {
                    ReviewProgress = $"({status.Reviews} / {status.Reviews})";
                }
                else
                {
                    ReviewProgress = $"({status.Reviews} / {status.Workflow.RequiredReviews})";
                }

                ShowApprovals = (workflow.RequiredApprovals > 0);
                ApprovalProgress = $"({status.Approvals} / {status.Workflow.RequiredApprovals})";
                IsApprovalComplete = status.IsApprovalComplete;

                ShowWorkflow = ShowReviews || ShowApprovals;
            }

            ShowActionAndPermissions = request.ShowActionAndPermissions;
            // Assigning the first item runs the SelectedAction setter, which also fills
            // RequiredPermissions. With no actions, both SelectedAction and RequiredPermissions
            // stay null.
            AvailableActions = request.Actions.Select(p => new SelectableItem<SignatureActionOption>(p, EnumNames.GetName(p.Action))).ToList().AsReadOnly();
            SelectedAction = AvailableActions.FirstOrDefault();
            ShowAvailableActionSelection = (request.Actions.Count() > 1);

            UsesDomain = (ActiveSettings.Instance.AuthenticationMode == AuthenticationMode.ActiveDirectory);

            // Identity comes from the first branch that applies, in this order: the required
            // signer, then the last or current user, then the Windows account under Active
            // Directory. If none applies, UserID is left empty and ValidateUserId flags it.
            if (request.RequiredSigner != null)
            {
                //
                // Fill required signer information
                //
                UserID = PasswordService.IsSuperUser(request.RequiredSigner) ? PasswordService.GetSuperUsername() : request.RequiredSigner.UserName;
                Domain = request.RequiredSigner.Domain;
                // Must come after the two assignments above. The UserID and Domain setters ignore
                // values once this is true, so setting it earlier would leave both fields empty.
                IsUserIDReadOnly = true;
            }
            else if (ActiveSettings.Instance.ReuseLastDataGuardID)
            {
                // A null result here leaves UserID and Domain null because of the null-conditional
                // reads.
                var user = _previousUser ?? ActiveSettings.Instance.CurrentUser;
                UserID = user?.UserName;
                Domain = user?.Domain;
            }
            else if (ActiveSettings.Instance.AuthenticationMode == AuthenticationMode.ActiveDirectory)
            {
                UserID = DirectoryUtility.GetCurrentUsername();
                Domain = DirectoryUtility.GetCurrentNetBios();
            }

            ShowCustomReason = request.EnableCustomReason;
            if (ShowCustomReason && ActiveSettings.Instance.HasPermission(Permission.ManageDataGuardSettings))
            {
                SigReasons = ActiveSettings.Instance.SignatureReasons.ToList();
                // CommentReason is appended last. Picking it makes ValidateComment require at
                // least one character of comment.
                SigReasons.Add(CommentReason);
                AvailableReasons = SigReasons;
                SelectedReason = SigReasons.First();
                var addVM = new ButtonContext(DsResources.Settings_AddCustomSignatureReason, AddReasonCommand);
                LeftButtonGroup.Add(addVM);
            }

            ShowComment = request.AllowComment;

            AddStandardButtons(leftAlignAccept: true);

            if (request.ShowHelp)
            {
                var helpVM = new ButtonContext(DsResources.Help, HelpCommand);
                LeftButtonGroup.Add(helpVM);
            }

            // Domain is not part of Validate. It is only checked when the Domain setter runs.
            Validate();
        }



        #endregion

        #region Properties

        #region Dialog Properties
        /// <summary>
        /// Any information this signature request may be for.
        /// </summary>
        public string RequestTitle { get; }

        /// <summary>
        /// Gets if this signature dialog is for multiple actions or just one
        /// </summary>
        public bool ShowActionAndPermissions { get; }

        /// <summary>
        /// Gets if the action combobox should be shown.  This will only be true if more than one action is supplied by the request.
        /// </summary>
        public bool ShowAvailableActionSelection { get; }

        public IEnumerable<SelectableItem<SignatureActionOption>> AvailableActions { get; }

        public SelectableItem<SignatureActionOption> SelectedAction
        {
            get => GetNotifyProperty<SelectableItem<SignatureActionOption>>();
            set
            {
                SetNotifyProperty(value);
                // Recomputed on every selection as localized permission names. OnAccept joins them
                // into the audit entry when permissions are missing.
                RequiredPermissions = value?.Value.RequiredPermissions.Select(p => EnumNames.GetName(p));
            }
        }

        public IEnumerable<string> RequiredPermissions
        {
            get => GetNotifyProperty<IEnumerable<string>>();
            private set => SetNotifyProperty(value);
        }

        public bool IsUserIDReadOnly { get; }

        public string UserID
        {
            get => GetNotifyProperty<string>();
            set
            {
                // The check in the setter lets the XAML binding stay two-way without changing a
                // required signer.
                if (!IsUserIDReadOnly)
                {
                    SetNotifyProperty(value);
                    ValidateUserId();
                }
            }

        }

        public bool UsesDomain { get; }
        
        public string Domain
        {
            get => GetNotifyProperty<string>();
            set
            {
                if (!IsUserIDReadOnly)
                {
                    // Strips all spaces before storing, so "MY DOMAIN" becomes "MYDOMAIN". The
                    // notification is delayed, but the domain is validated immediately.
                    SetNotifyProperty(value?.Replace(" ", ""), NotifyType.Delayed);
                    ValidateDomain();
                }
            }
        }

        public bool ShowWorkflow { get; }

        public bool ShowReviews { get; }

        public bool IsReviewComplete { get; }

        public string ReviewProgress { get; }

        public bool ShowApprovals { get; }

        public bool IsApprovalComplete { get; }

        public string ApprovalProgress { get; }

        public SecureString Password
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value);
                ValidatePassword();
            }
        }

        public bool ShowCustomReason { get; }

        public IEnumerable<string> AvailableReasons
        {
            get => GetNotifyProperty<IEnumerable<string>>();
            private set => SetNotifyProperty(value);
        }

        public string SelectedReason
        {
            get => GetNotifyProperty<string>();
            set
            {
                // Revalidates only on a real change, because switching to or from CommentReason
                // changes the comment's minimum length.
                if(SetNotifyProperty(value))
                {
                    ValidateComment();
                }
            }
        }

        public bool ShowComment { get; }

        public string Comment
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value);
                ValidateComment();
            }
        }

        #region New Password
        public bool NewPasswordRequired
        {
            get => GetNotifyProperty<bool>();
            // Reruns every validator, so turning this on adds errors to the empty NewPassword and
            // ConfirmPassword fields and blocks accept until both pass. Turning it off clears
            // those errors.
            private set
            {
                SetNotifyProperty(value);
                Validate();
            }
        }

        public string NewPasswordReason
        {
            get => GetNotifyProperty<string>();
            private set => SetNotifyProperty(value);
        }

        public SecureString NewPassword
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value);
                ValidateNewPasswords();
            }
        }

        public SecureString ConfirmPassword
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value);
                ValidateNewPasswords();
            }
        }
        #endregion


        #endregion

        #region Commands
        /// <summary>
        /// Created on first access and cached in the notify-property store. NotifyType.None keeps
        /// the caching from raising a change event. The info text appends the configured
        /// PasswordKey.
        /// </summary>
        private ICommand HelpCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p =>
                    {
                        string nl = Environment.NewLine;
                        DialogEventBus.ShowInfo(this, DsResources.Signature_HelpText + nl + nl +
                                $"{DsResources.Potd_Key} = {ActiveSettings.Instance.PasswordKey}");
                    });
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        /// <summary>
        /// The count includes the CommentReason entry. With a limit of 11, nine configured reasons
        /// give a count of 10 and allow one more; ten configured reasons give 11 and disable the
        /// button.
        /// </summary>
        private bool CanAddReason => SigReasons.Count() < MAX_SIGNATURE_REASONS && ActiveSettings.Instance.HasPermission(Permission.ManageDataGuardSettings);

        private ICommand AddReasonCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    // The same CanAddReason check guards both the button state and AddReason
                    // itself.
                    command = new RelayCommand(p => { AddReason(); }, p => CanAddReason);
                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        private void AddReason()
        {
            if ( !CanAddReason)
            {
                return;
            }

            var e = new SignatureReasonDialogEventArgs
            {
                Title = DsResources.Settings_AddCustomSignatureReason
            };

            if (DialogEventBus.AddSignatureReason(this, e) == true)
            {
                // Reloads the configured reasons without CommentReason, so the saved list holds
                // only real reasons.
                SigReasons = ActiveSettings.Instance.SignatureReasons.ToList();
                // The count before the add is the index the new reason will get. With 3 configured
                // reasons, the new one sits at index 3 and CommentReason at index 4.
                int suggested = SigReasons.Count;
                SigReasons.Add(e.Reason);
                var config = ConfigDataService.FetchDataGuardConfig();
                // Saved as one comma-joined string before CommentReason is appended, so the
                // "other" entry is never written to config.
                config.SignatureReasons = string.Join(",", SigReasons);
                ConfigDataService.SaveConfig(config, ActiveSettings.Instance.CurrentUser, null);
                SigReasons.Add(CommentReason);
                AvailableReasons = SigReasons;
                // Selecting the new reason goes through the SelectedReason setter, which
                // revalidates the comment.
                SelectedReason = SigReasons[suggested];
            }
        }
        #endregion

        #endregion

        #region Methods

        #region Dialog Accept
        public override bool CanAccept()
        {
            return !HasErrors;
        }

        /// <summary>
        /// Runs in two phases. Normally it authenticates and responds. After an expired password it
        /// sets NewPasswordRequired, and the next accept takes the first branch to change the
        /// password.
        /// </summary>
        protected override void OnAccept()
        {
            if (NewPasswordRequired)
            {
                var service = new PasswordService();
                // On success, the response uses the action, reason and comment selected now, with
                // the signer stored earlier. On failure, the service message is shown and the
                // dialog stays open.
                if (service.ChangePassword(_signer.UserName, _signer, NewPassword, out var message))
                {
                    _request.Response = new SignatureResponse(SelectedAction.Value, _signer, SelectedReason, Comment);
                    base.OnAccept();
                }
                else
                {
                    DialogEventBus.ShowError(this, message);
                }
            }
            else
            {

                // AuthenticateUser returns only Success, PasswordExpired or Failed. Failed has
                // already shown an error, so nothing more happens here and the dialog stays open.
                var result = AuthenticateUser(UserID, Domain, Password, out var user);

                if (result == AuthenticationResult.Success || result == AuthenticationResult.PasswordExpired)
                {
                    // Permission.None entries are ignored. If an action requires only None, All
                    // over the empty sequence is true and any user passes.
                    if(SelectedAction.Value.RequiredPermissions.Where(p => p != Permission.None).All(p => user.HasPermission(p)))
                    {
                        // A null validator counts as passing. A false result leaves the dialog
                        // open without a message.
                        if (_request.ValidateUserFunc?.Invoke(user) ?? true)
                        {
                            // The response is set before the expiry check, so it already exists in
                            // new-password mode. A successful password change replaces it.
                            _request.Response = new SignatureResponse(SelectedAction.Value, user, SelectedReason, Comment);
                            if (result == AuthenticationResult.Success || _request.IgnoreExpiredPassword)
                            {
                                base.OnAccept();
                            }
                            else
                            {
                                //
                                // Need to change password
                                //
                                if (_passwordValidation == null)
                                {
                                    var config = ConfigDataService.FetchDataGuardConfig();
                                    _passwordValidation = new PasswordValidation(config);
                                }

                                // _passwordValidation must exist before this line, because the
                                // setter runs Validate and ValidateNewPasswords uses it.
                                NewPasswordRequired = true;
                                _signer = user;
                                _signerPassword = Password;
                            }
                        }
                    }
                    else
                    {
                        string title = StringFormat.FormatLabel(DsResources.Signature_Reason);
                        string permissions = StringFormat.FormatLabel(DsResources.Signature_RequiredPermissions);
                        // The audit entry puts the action and its localized required permissions
                        // after formatted labels, and is recorded against the authenticated user.
                        var entry = $"{title} {SelectedAction} {permissions} {string.Join(", ", RequiredPermissions)}";
                        DsAuditTrail.Add(DsAuditEvent.MissingPermissions, user, entry);
                        DialogEventBus.ShowError(this, DsResources.Signature_InvalidPermissions);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the raw service result onto the three outcomes OnAccept handles. A null domain
        /// falls back to the current domain name. Superuser folds into Success. Every failure sets
        /// user to null and shows its own error before returning Failed.
        /// </summary>
        private AuthenticationResult AuthenticateUser(string username, string domain, SecureString password, out User user)
        {
            domain = domain ?? DirectoryUtility.GetCurrentDomainName();
            var service = new PasswordService();
            var result = service.Authenticate(username, password, out user, domain);

            switch (result)
            {
                case AuthenticationResult.Success:
                case AuthenticationResult.SuperUser:
                    _previousUser = user;
                    return AuthenticationResult.Success;

                case AuthenticationResult.PasswordOfTheDay:
                    // Stored even when the caller goes on to force a password change, so the next
                    // dialog still offers this user.
                    _previousUser = user;
                    if (ActiveSettings.Instance.AuthenticationMode != AuthenticationMode.ActiveDirectory)
                    {
                        // When domain login is NOT required, we need to just break and change the password like we normally do on login for SelvaRa.
                        NewPasswordReason = DsResources.Signature_ChangeReason_Potd;
                        return AuthenticationResult.PasswordExpired;
                    }
                    // Otherwise, we skip above & return success because an expired domain password means it's expired everywhere. (No notification/reset capability)
                    return AuthenticationResult.Success;

                case AuthenticationResult.PasswordExpired:
                    NewPasswordReason = DsResources.Signature_ChangeReason_PasswordExpired;
                    _previousUser = user;
                    return AuthenticationResult.PasswordExpired;

                case AuthenticationResult.DatabaseError:
                    user = null;
                    DialogEventBus.ShowError(this, DsResources.Signature_DatabaseError);
                    return AuthenticationResult.Failed;

                default:
                    // Invalid domain is handled above with a success return, so this just handles default of not Success.
                    user = null;
                    DialogEventBus.ShowError(this, DsResources.Signature_InvalidID);
                    return AuthenticationResult.Failed;
            }
        }
        #endregion

        #region Validation
        private void Validate()
        {
            ValidateUserId();
            ValidatePassword();
            ValidateComment();
            ValidateNewPasswords();
        }

        private void ValidateUserId()
        {
            string message = null;

            // ValidateLength runs only for empty input and has no length bounds, so it can only
            // report emptiness. A non-empty UserID leaves message null, which clears the error.
            if (string.IsNullOrEmpty(UserID))
            {
                StringValidation.ValidateLength(UserID, null, null, out message, DsResources.UserID, fillerOnly: true);
            }

            SetErrors(message, nameof(UserID));
        }

        private void ValidateDomain()
        {
            string message = null;

            if (UsesDomain)
            {
                UserValidation.ValidateDomainName(Domain, out message, DsResources.NetworkDomain);
            }

            SetErrors(message, nameof(Domain));
        }

        private void ValidatePassword()
        {
            string message = null;
            // Null and zero-length passwords both fail, because a null Length compares as not
            // greater than zero.
            if (!(Password?.Length > 0))
            {
                message = string.Format(Library.Localization.LibraryResources.DataValidation_CannotBeEmpty, DsResources.Password);
            }
            SetErrors(message, nameof(Password));
        }

        private void ValidateComment()
        {
            // Skipped entirely when comments are not allowed, so Comment never holds errors then.
            // The minimum is 1 when a comment is required or the "other" reason is picked,
            // otherwise 0. For example, RequireComment false with CommentReason selected and an
            // empty comment gives an error.
            if (_request.AllowComment)
            {
                Int32? minCharLength = ((_request.RequireComment || SelectedReason == CommentReason) ? 1 : 0);
                StringValidation.ValidateLength(Comment, minCharLength, MAX_COMMENT_LENGTH, out string message, DsResources.Comment, fillerOnly: true);
                SetErrors(message, nameof(Comment));
            }
        }

        private void ValidateNewPasswords()
        {
            // Only in new-password mode are the new and confirm fields checked. Otherwise their
            // errors are cleared, so they cannot block accept.
            if (NewPasswordRequired)
            {
                _passwordValidation.ValidateNewPassword(NewPassword, out var message);
                SetErrors(message, nameof(NewPassword));

                _passwordValidation.ValidateConfirmPassword(NewPassword, ConfirmPassword, out var messageConfirm);
                SetErrors(messageConfirm, nameof(ConfirmPassword));
            }
            else
            {
                ResetErrors(nameof(NewPassword));
                ResetErrors(nameof(ConfirmPassword));
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// The limit is compared against SigReasons including the CommentReason entry.
        /// </summary>
        private const int MAX_SIGNATURE_REASONS = 11;
        /// <summary>
        /// Read once at type initialisation. ValidateComment detects the "other" choice by string
        /// equality with SelectedReason.
        /// </summary>
        readonly static string CommentReason = DsResources.Signature_OtherReason;
    }

    /// <summary>
    /// Read-only projection of a stored Signature for display. Every value is computed once in the
    /// constructor.
    /// </summary>
    public class SignatureVM
    {
        public SignatureVM(Signature signature)
        {
            // The protocol result name wins over the sample report name. With neither, SourceName
            // stays null.
            if (signature.ProtocolResult != null)
            {
                SourceName = signature.ProtocolResult.Name;
            }
            else if (signature.SampleResultReport != null)
            {
                SourceName = signature.SampleResultReport.Name;
            }

            string action;
            // Action is stored as an int and matched against enum casts. The three review kinds
            // share one label, the three approval kinds share another, and any unlisted value
            // falls to Unknown.
            switch (signature.Action)
            {
                case (int)SignatureActionType.ReviewSampleResults:
                case (int)SignatureActionType.ReviewProtocol:
                case (int)SignatureActionType.ReviewAuditTrail:
                    action = DsResources.Signature_Review;
                    break;

                case (int)SignatureActionType.ApproveSampleResults:
                case (int)SignatureActionType.ApproveProtocol:
                case (int)SignatureActionType.ApproveAuditTrail:
                    action = DsResources.Signature_Approval;
                    break;

                case (int)SignatureActionType.Import:
                    action = DsResources.Signature_Import;
                    break;

                default:
                    action = DsResources.Signature_Unknown;
                    break;
            }

            // Passes "---" to DateFormatter as the placeholder text.
            Timestamp = DateFormatter.ToTimestamp(signature.Timestamp, "---");
            FullName = signature.FullName;
            Action = action;
            Reason = signature.GetLocalizedReason();
            Comment = signature.Comment;
        }

        public string SourceName { get; }
        public string Timestamp { get; }

        public string FullName { get; }

        public string Action { get; }

        public string Reason { get; }

        public string Comment { get; }
    }
}
