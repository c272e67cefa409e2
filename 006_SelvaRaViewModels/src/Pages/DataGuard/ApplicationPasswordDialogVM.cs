using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Events;
using SelvaRa.Services.DataGuard;
using SelvaRa.Services.Database;
using SelvaRa.Services.Validation;
using System.Collections.Generic;
using System.Security;
using static SelvaRa.Objects.Events.ApplicationPasswordEventArgs;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    /// <summary>
    /// Dialog for one application password step: enable (new password), disable (current
    /// password), change (current and new password), and log in or unlock (current password).
    /// </summary>
    public class ApplicationPasswordDialogVM : DialogViewModel
    {
        private readonly ApplicationPasswordEventArgs _args;
        private readonly PasswordService _service;
        private PasswordValidation _validation;

        public ApplicationPasswordDialogVM(ApplicationPasswordEventArgs args) : base(GetTitle(args.Action))
        {
            _args = args;
            _service = new PasswordService();
            Action = args.Action;

            ShowCurrentPassword = Action != ApplicationPasswordAction.Enable;
            ShowNewPassword = Action == ApplicationPasswordAction.Enable || Action == ApplicationPasswordAction.Change;

            // Logging in happens before the main window shows, so the dialog may be minimized.
            CanMinimize = Action == ApplicationPasswordAction.Login;

            var acceptText = Action == ApplicationPasswordAction.Login || Action == ApplicationPasswordAction.Unlock ? DsResources.btn_Login : DsResources.btn_Save;
            AddStandardButtons(true, Action != ApplicationPasswordAction.Unlock, false, acceptText, Action == ApplicationPasswordAction.Login ? DsResources.btn_Exit : DsResources.btn_Cancel);

            Validate();
        }

        #region Properties

        public ApplicationPasswordAction Action { get; }

        public bool ShowCurrentPassword { get; }

        public bool ShowNewPassword { get; }

        public SecureString CurrentPassword
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value);
                Validate();
            }
        }

        public SecureString NewPassword
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value);
                Validate();
            }
        }

        public SecureString ConfirmPassword
        {
            get => GetNotifyProperty<SecureString>();
            set
            {
                SetNotifyProperty(value);
                Validate();
            }
        }

        #endregion

        #region Accept

        /// <summary>
        /// The current password is checked first; then the step's change is saved. A failure shows
        /// its message and leaves the dialog open.
        /// </summary>
        protected override void OnAccept()
        {
            string error = null;
            var success = !ShowCurrentPassword || _service.MatchApplicationPassword(CurrentPassword, out error);

            if (success)
            {
                switch (Action)
                {
                    case ApplicationPasswordAction.Enable:
                    case ApplicationPasswordAction.Change:
                        success = _service.ChangeApplicationPassword(NewPassword, out error);
                        break;
                    case ApplicationPasswordAction.Disable:
                        success = _service.NullApplicationPassword(out error);
                        break;
                }
            }

            if (success)
            {
                if (Action != ApplicationPasswordAction.Login && Action != ApplicationPasswordAction.Unlock)
                {
                    _args.SystemConfig = ConfigDataService.FetchSystemConfig();
                    EventBus.OnSystemConfigUpdated(this);
                }
                base.OnAccept();
            }
            else
            {
                DialogEventBus.ShowError(this, error);
            }
        }

        #endregion

        #region Validation

        private void Validate()
        {
            string message = null;
            if (ShowCurrentPassword && !(CurrentPassword?.Length > 0))
            {
                message = DsResources.Validation_PasswordCannotBeEmpty;
            }
            SetErrors(message, nameof(CurrentPassword));

            if (ShowNewPassword)
            {
                if (_validation == null)
                {
                    _validation = new PasswordValidation(ConfigDataService.FetchDataGuardConfig());
                }

                IEnumerable<string> errors = null;
                if (!(NewPassword?.Length > 0))
                {
                    errors = new[] { DsResources.Validation_PasswordCannotBeEmpty };
                }
                else
                {
                    _validation.ValidateNewPassword(NewPassword, out errors);
                }
                SetErrors(errors, nameof(NewPassword));

                _validation.ValidateConfirmPassword(NewPassword, ConfirmPassword, out string confirmError);
                SetErrors(confirmError, nameof(ConfirmPassword));
            }
        }

        #endregion

        private static string GetTitle(ApplicationPasswordAction action)
        {
            switch (action)
            {
                case ApplicationPasswordAction.Login:
                case ApplicationPasswordAction.Unlock:
                    return DsResources.Password;
                default:
                    return DsResources.DsAuditEvent_ChangeApplicationPassword;
            }
        }
    }
}
