/*
 * Drives a signature prompt, in which the constructor turns a SignatureRequest's actions into a
 * selectable list, fills in the user from the last signer or the current Windows account depending
 * on settings, and runs validation. Accepting authenticates the credentials, checks the chosen
 * action's permissions and the request's optional user check, and writes a SignatureResponse onto
 * the request. An expired password or password of the day switches to a second phase where
 * NewPasswordRequired shows new-password fields, and the next accept changes the password for the
 * stored signer. Property setters re-run their validator so errors follow each edit.
 */
using SelvaRa.Library;
using SelvaRa.Library.Windows.ActiveDirectory;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using Constants = SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.Validation;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Input;

namespace DSEServerTool
{
	public class SignatureDialogVM : DialogViewModel
	{
		#region Constants
		private const int MAX_SIGNATURE_REASONS = 11;
		public const int MAX_COMMENT_LENGTH = 160;
		public const int MAX_REASON_LENGTH = 25;
		#endregion

		#region Static Members
		/// <summary>
		/// Shared by every instance in the process. It holds the last user whose credentials were
		/// accepted, including expired or password-of-the-day logins, and fills in the next dialog
		/// when ReuseLastDataGuardID is set.
		/// </summary>
		private static User _previousUser;
		#endregion

		#region Members
		/// <summary>
		/// Set only when sign-in succeeded but a new password is needed; the second accept changes
		/// this user's password.
		/// </summary>
		private User _signer;
		private SignatureRequest _request;
		/// <summary>
		/// Created in OnAccept before NewPasswordRequired turns true; the new-password validators
		/// use it only in that mode.
		/// </summary>
		private PasswordValidation _passwordValidation;
		#endregion

		#region Properties
		public string RequestTitle { get; }

		public bool ShowActionAndPermissions { get; }

		public bool ShowAvailableActionSelection { get; }

		public IEnumerable<SelvaRa.Library.Wpf.SelectableItem<SignatureActionOption>> AvailableActions { get; }

		public SelvaRa.Library.Wpf.SelectableItem<SignatureActionOption> SelectedAction
		{
			get
			{
				return GetNotifyProperty<SelvaRa.Library.Wpf.SelectableItem<SignatureActionOption>>();
			}
			set
			{
				SetNotifyProperty(value);
				// Keeps the shown permission names in step with the selection; a null selection
				// sets them to null.
				RequiredPermissions = value?.Value.RequiredPermissions.Select(p => p.GetName());
			}
		}

		public IEnumerable<string> RequiredPermissions
		{
			get
			{
				return GetNotifyProperty<IEnumerable<string>>();
			}
			private set
			{
				SetNotifyProperty(value);
			}
		}

		public bool IsUserIDReadOnly { get; }

		public string UserID
		{
			get
			{
				return GetNotifyProperty<string>();
			}
			set
			{
				// While IsUserIDReadOnly is true, assignments are dropped, so neither the value
				// nor its errors change.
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
			get
			{
				return GetNotifyProperty<string>();
			}
			set
			{
				if (!IsUserIDReadOnly)
				{
					// Spaces are stripped before storing, so "MY DOMAIN" becomes "MYDOMAIN";
					// ValidateDomain then sets the errors for it.
					SetNotifyProperty(value?.Replace(" ", ""), NotifyType.RequiresCustomValidation);
					ValidateDomain();
				}
			}
		}

		/// <summary>
		/// A plain field with no change notification or validation, written by the dialog's
		/// password box and used by OnAccept to authenticate.
		/// </summary>
		public SecureString SecurePassword;

		public SecureString Password
		{
			get
			{
				return GetNotifyProperty<SecureString>();
			}
			set
			{
				SetNotifyProperty(value);
				ValidatePassword();
			}
		}

		public IEnumerable<string> AvailableReasons
		{
			get
			{
				return GetNotifyProperty<IEnumerable<string>>();
			}
			private set
			{
				SetNotifyProperty(value);
			}
		}

		public string SelectedReason
		{
			get
			{
				return GetNotifyProperty<string>();
			}
			set
			{
				SetNotifyProperty(value);
			}
		}

		private List<string> SigReasons { get; set; }

		/// <summary>
		/// Get\Set if the new password entry should be shown
		/// </summary>
		public bool NewPasswordRequired
		{
			get
			{
				return GetNotifyProperty<bool>();
			}
			private set
			{
				SetNotifyProperty(value);
				// Re-validates everything, so new-password errors appear when the mode turns on
				// and are cleared when it turns off.
				this.Validate();
			}
		}

		public string NewPasswordReason
		{
			get
			{
				return GetNotifyProperty<string>();
			}
			private set
			{
				SetNotifyProperty(value);
			}
		}

		public SecureString NewPassword
		{
			get
			{
				return GetNotifyProperty<SecureString>();
			}
			set
			{
				SetNotifyProperty(value);
				ValidateNewPasswords();
			}
		}

		public SecureString ConfirmPassword
		{
			get
			{
				return GetNotifyProperty<SecureString>();
			}
			set
			{
				SetNotifyProperty(value);
				ValidateNewPasswords();
			}
		}
		#endregion

		#region Commands
		public ICommand HelpCommand
		{
			get
			{
				var command = GetNotifyProperty<ICommand>();
				if (command == null)
				{
					// Built on first read and stored without notification, so later reads return
					// the same command.
					command = new RelayCommand((p) =>
					{
						var message = DsResources.Signature_HelpText;
						var newlines = System.Environment.NewLine + System.Environment.NewLine;
						// The help text is followed by a blank line and then the configured
						// password key.
						var potd = string.Format("{0} = {1}", DsResources.Potd_Key, SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.PasswordKey);
						message += newlines;
						message += potd;

						SelvaRa.Objects.Events.DialogEventBus.ShowInfo(this, message, DsResources.btn_Login);
					});
					SetNotifyProperty(command, NotifyType.None);
				}
				return command;
			}
		}
		#endregion

		#region Constructors
		public SignatureDialogVM(SignatureRequest request) : base(request.DialogTitle ?? DsResources.SignatureRequired)
		{
			_request = request;

			CanMinimize = true;



			RequestTitle = request.RequestTitle;

			// Each action is wrapped with its display name. The list is materialized so the first
			// item can be preselected and the same wrapper instances are returned on every read.
			AvailableActions = request.Actions.Select(p => new SelvaRa.Library.Wpf.SelectableItem<SignatureActionOption>(p, p.Action.GetName())).ToList().AsReadOnly();
			SelectedAction = AvailableActions.FirstOrDefault();
			// The picker is shown only for two or more actions; with one action, it is preselected
			// and hidden.
			ShowAvailableActionSelection = request.Actions.Count() > 1;



			UsesDomain = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AuthenticationMode == Constants.AuthenticationMode.ActiveDirectory;

			//Get user info if available
			if (SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.ReuseLastDataGuardID)
			{
				// The previous signer in this process takes priority over the settings' current
				// user; with neither, UserID and Domain become null.
				var user = _previousUser ?? SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CurrentUser;
				UserID = user?.UserName;
				Domain = user?.Domain;
			}
			else if (SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.AuthenticationMode == Constants.AuthenticationMode.ActiveDirectory)
			{
				// In Active Directory mode without reuse, the logged-on Windows account and its
				// NetBIOS domain are filled in.
				UserID = DirectoryUtility.GetCurrentUsername();
				Domain = DirectoryUtility.GetCurrentNetBios();
			}


			// Runs after the fields are filled in, so an empty user ID or password is flagged from
			// the start.
			Validate();
		}
		#endregion

		#region OnCanAccept
		public override bool CanAccept()
		{
			// Outside new-password mode, accept is always allowed. Inside it, a null error list
			// counts as no errors, and the confirmation check must return no message.
			if (NewPasswordRequired)
			{
				IEnumerable<string> errors;
				_passwordValidation.ValidateNewPassword(this.NewPassword, out errors);
				string error;
				_passwordValidation.ValidateConfirmPassword(this.NewPassword, this.ConfirmPassword, out error);
				return !(errors?.Any() ?? false) && string.IsNullOrEmpty(error);
			}
			return true;
		}
		#endregion

		#region OnAccept
		protected override void OnAccept()
		{
			// Both return paths below reset the wait cursor.
			Mouse.OverrideCursor = Cursors.Wait;

			// If we are currently changing the password then we simply need to verify the password
			if (this.NewPasswordRequired == true)
			{
				// In the second phase the credentials were checked on the previous accept, so only
				// the password change for _signer runs. On failure the dialog stays open and shows
				// the service's error.
				string error;
				var passwordService = new SelvaRa.Services.DataGuard.PasswordService();
				bool isSuccess = passwordService.ChangePassword(_signer.UserName, _signer, this.NewPassword, out error);

				if (isSuccess)
				{
					// Replaces the response stored on the first accept, using the reason selected
					// at this point.
					_request.Response = new SignatureResponse(this.SelectedAction.Value, _signer, this.SelectedReason, null);
					base.OnAccept();
				}
				else
				{
					SelvaRa.Objects.Events.DialogEventBus.ShowError(this, error);
				}
				Mouse.OverrideCursor = null;
				return;
			}


			//// Authenticate User
			AuthenticationResult result;
			var secondaryAuthResult = this.AuthenticateUser(this.UserID, this.Domain, this.SecurePassword, out User user);


			// PasswordExpired, which AuthenticateUser also returns for a password of the day,
			// still counts as a successful sign-in here; any other non-success drops the user.
			if (secondaryAuthResult == AuthenticationResult.Success || secondaryAuthResult == AuthenticationResult.PasswordExpired)
			{
				result = AuthenticationResult.Success;
			}
			else
			{
				result = secondaryAuthResult;
				user = null;
			}

			var requiresNewPassword = secondaryAuthResult == AuthenticationResult.PasswordExpired;

			// Failed logins end here, with the error already shown by AuthenticateUser. In the
			// permission check, entries equal to Permission.None are skipped, so an action needing
			// only None, or nothing, passes for any user.
			if (result == AuthenticationResult.Success)
			{
				/// Has Permissions
				if (this.SelectedAction.Value.RequiredPermissions.Where(p => p != Constants.Permission.None).All(p => user.HasPermission(p)))
				{
					// Validate Agency
					var agencyValidated = _request.ValidateUserFunc?.Invoke(user) ?? true;
					// A missing ValidateUserFunc counts as valid; a false result leaves the dialog
					// open without a message.
					if (agencyValidated)
					{
						_request.Response = new SignatureResponse(this.SelectedAction.Value, user, this.SelectedReason, null);
						// The response is recorded before this branch, so in new-password mode the
						// request already holds one. IgnoreExpiredPassword lets an expired login
						// close the dialog at once.
						if (secondaryAuthResult == AuthenticationResult.Success || _request.IgnoreExpiredPassword)
						{
							base.OnAccept();
						}
						else
						{
							// The validator must exist before NewPasswordRequired is set, because
							// that setter runs Validate, which calls into it.
							if (_passwordValidation == null)
							{
								var passwordConfig = SelvaRa.Services.Database.ConfigDataService.FetchDataGuardConfig();
								_passwordValidation = new PasswordValidation(passwordConfig);
							}

							// On this path requiresNewPassword is true, since Success was ruled
							// out just above.
							NewPasswordRequired = requiresNewPassword;
							this._signer = user;
						}
					}
				}
				else
				{
					// Missing permissions are written to the audit trail, with the action and the
					// permissions it needs, before the error is shown.
					var reasonStr = SelvaRa.Objects.Formatting.StringFormat.FormatLabel(DsResources.Signature_Reason);
					var reqPermissionStr = SelvaRa.Objects.Formatting.StringFormat.FormatLabel(DsResources.Signature_RequiredPermissions);
					var auditInsertStr = string.Format("{0} {1} {2} {3}", reasonStr, this.SelectedAction.ToString(), reqPermissionStr, string.Join(", ", this.RequiredPermissions));
					DsAuditTrail.Add(Constants.DsAuditEvent.MissingPermissions, user, auditInsertStr);
					SelvaRa.Objects.Events.DialogEventBus.ShowError(this, DsResources.Signature_InvalidPermissions);
				}
			}
			Mouse.OverrideCursor = null;
		}
		#endregion

		#region AuthenticateUser
		/// <summary>
		/// Authenticates the current username and password
		/// </summary>
		private AuthenticationResult AuthenticateUser(string username, string domain, SecureString password, out User user)
		{
			var service = new SelvaRa.Services.DataGuard.PasswordService();

			// A null domain falls back to the machine's current domain name; an empty string is
			// passed through as it is.
			domain = domain ?? DirectoryUtility.GetCurrentDomainName();
			var result = service.Authenticate(username, password, out user, domain);

			switch (result)
			{
				// Success and SuperUser both go to the common exit, which records the user and
				// reports Success.
				case AuthenticationResult.Success:
				case AuthenticationResult.SuperUser:
					break;
				/// Password Is Old, request change and allow login
				case AuthenticationResult.PasswordExpired:
					this.NewPasswordReason = DsResources.Signature_ChangeReason_PasswordExpired;
					_previousUser = user;
					return AuthenticationResult.PasswordExpired;
				/// Password is Potd, request change and allow login
				case AuthenticationResult.PasswordOfTheDay:
					// A password of the day is reported as PasswordExpired, so the caller treats
					// both alike and only the shown reason differs.
					this.NewPasswordReason = DsResources.Signature_ChangeReason_Potd;
					_previousUser = user;
					return AuthenticationResult.PasswordExpired;
				/// Un-expected Database Error
				case AuthenticationResult.DatabaseError:
					// Each failing case clears user and shows its own error, so callers need no
					// message of their own.
					user = null;
					SelvaRa.Objects.Events.DialogEventBus.ShowError(this, DsResources.Signature_DatabaseError);
					return AuthenticationResult.Failed;
				case AuthenticationResult.Failed:
				case AuthenticationResult.FailedWithLockout:
				case AuthenticationResult.AlreadyLocked:
				default:
					user = null;
					SelvaRa.Objects.Events.DialogEventBus.ShowError(this, DsResources.Signature_InvalidID);
					return AuthenticationResult.Failed;
			}


			_previousUser = user;
			return AuthenticationResult.Success;
		}
		#endregion

		#region Validate
		/// <summary>
		/// Error Messages to be displayed on the dialog window.
		/// </summary>
		private void Validate()
		{
			ValidateUserId();
			ValidatePassword();
			ValidateNewPasswords();
		}

		private void ValidateUserId()
		{
			string error = null;
			// The length check runs only for a null or empty ID; any other value clears the UserID
			// errors.
			if (string.IsNullOrEmpty(this.UserID))
			{
				SelvaRa.Library.Data.Validation.StringValidation.ValidateLength(this.UserID, null, null, out error, DsResources.UserID, false, true);
			}
			SetErrors(error, nameof(UserID));
		}

		private void ValidateDomain()
		{
			string error = null;
			// Without domain authentication any Domain value passes, and its errors are cleared.
			if (this.UsesDomain)
			{
				SelvaRa.Services.Validation.UserValidation.ValidateDomainName(this.Domain, out error, DsResources.NetworkDomain);
			}
			SetErrors(error, nameof(Domain));
		}

		private void ValidatePassword()
		{
			string error = null;
			// Null and zero-length passwords both fail, because Password?.Length > 0 is false for
			// null.
			if (!(Password?.Length > 0))
			{
				error = string.Format(SelvaRa.Library.Localization.LibraryResources.DataValidation_CannotBeEmpty, DsResources.Password);
			}
			SetErrors(error, nameof(Password));
		}

		private void ValidateNewPasswords()
		{
			// Both fields are checked only in new-password mode; otherwise errors left over from
			// that mode are removed.
			if (NewPasswordRequired)
			{
				IEnumerable<string> errors;
				_passwordValidation.ValidateNewPassword(this.NewPassword, out errors);
				SetErrors(errors, nameof(NewPassword));

				string error;
				_passwordValidation.ValidateConfirmPassword(this.NewPassword, this.ConfirmPassword, out error);
				SetErrors(error, nameof(ConfirmPassword));
			}
			else
			{
				ResetErrors(nameof(NewPassword));
				ResetErrors(nameof(ConfirmPassword));
			}
		}
		#endregion
	}
}
