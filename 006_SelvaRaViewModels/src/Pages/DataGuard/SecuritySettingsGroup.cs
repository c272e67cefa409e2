/*
 * Backs the security settings page: it loads a DataGuardConfig into bindable properties, tracks
 * edits against the saved and default configs, and writes them back. BindData must run first,
 * because it fetches both configs, and HasChanges, MatchesDefaults, SaveChanges and
 * CreateConfigFromUI read them. Numeric setters pass input through a validation range before
 * storing it, and most setters call SignalCanExecuteChanges after a real change. Signature reasons
 * live in an observable collection shared with the view; SignatureReasonsCsv joins them for
 * comparing and saving and splits a stored list back into it. A successful save applies the new
 * workflow requirements using the old and new configs, then replaces _savedConfig.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.ViewModels.Controls;
using SelvaRa.Services.Database;
using SelvaRa.Services.Validation;
using System.Data.SqlClient;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class SecuritySettingsGroup : SettingsGroup
    {
        #region Defaults

        /// <summary>
        /// Filled by BindData and only read afterwards; ResetToDefaults and MatchesDefaults use it,
        /// and UpdateReasons also needs it.
        /// </summary>
        private DataGuardConfig _defaultConfig;
        /// <summary>
        /// Filled by BindData and UpdateReasons, and replaced by each successful save; it is the
        /// baseline for HasChanges and supplies the id and password maximum for new configs.
        /// </summary>
        private DataGuardConfig _savedConfig;

        #endregion Defaults

        /// <summary>
        /// Passes null to the base constructor. The authentication mode is read only once, here, so
        /// IsUsingSelvaRaAuthentication does not follow later changes to ActiveSettings. The
        /// CurrentUserChanged subscription is removed in Dispose.
        /// </summary>
        public SecuritySettingsGroup() : base(null)
        {
            IsUsingSelvaRaAuthentication = ActiveSettings.Instance.AuthenticationMode == Objects.Data.Constants.AuthenticationMode.SelvaRa;

            EventBus.CurrentUserChanged += HandleCurrentUserChanged;

            SignatureReasons = new ObservableCollection<SignatureReasonVM>();
            // The settings are reloaded from worker threads on data updates, so every change to
            // SignatureReasons takes _signatureReasonsLock.
            BindingOperations.EnableCollectionSynchronization(SignatureReasons, _signatureReasonsLock);
        }

        private readonly object _signatureReasonsLock = new object();

        /// <summary>
        /// Recomputed from the current user's permission on every read, and
        /// HandleCurrentUserChanged raises its notice. While it is true, HasChanges is false and
        /// SaveChanges only reverts.
        /// </summary>
        public override bool IsReadOnly => !ActiveSettings.Instance.HasPermission(Objects.Data.Constants.Permission.ManageDataGuardSettings);

        public bool IsUsingSelvaRaAuthentication
        {
            get => GetNotifyProperty<bool>();
            private set => SetNotifyProperty(value);
        }

        public bool IsUserIDReuseEnabled
        {
            get => GetNotifyProperty<bool>();
            set
            {
                // SignalCanExecuteChanges runs only when SetNotifyProperty reports a change, so
                // command states refresh only on real edits.
                if (SetNotifyProperty(value))
                    SignalCanExecuteChanges();
            }
        }

        public bool IsCommentRequired
        {
            get => GetNotifyProperty<bool>();
            set
            {
                if (SetNotifyProperty(value))
                    SignalCanExecuteChanges();
            }
        }

        public int RequiredApproveSignatures
        {
            get => GetNotifyProperty<int>();
            set
            {
                // Only the result of the range's GetBoundedValue is stored, never the raw input,
                // so HasChanges, MatchesDefaults and CreateConfigFromUI see the bounded value. The
                // other numeric settings follow the same pattern with their own ranges.
                var range = DataGuardConfigValidation.RequiredApproversRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public int RequiredReviewSignatures
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.RequiredReviewersRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public string SignatureReasonsCsv
        {
            get
            {
                // An empty collection gives null, not an empty string, so it can equal a null
                // SignatureReasons in the saved or default config.
                if (SignatureReasons.Count() == 0)
                    return null;
                List<SignatureReasonVM> list = new List<SignatureReasonVM>();
                foreach (var p in SignatureReasons)
                    list.Add(p);
                // Reasons are joined in collection order, so the items "A" and "B" give "A,B".
                return string.Join(",", list.Select(p => p.Reason));
            }
            set
            {
                // The getter rebuilds the string from the collection rather than returning this
                // stored value, so the call here serves only for notification and validation. The
                // collection is then cleared and refilled inside one lock, so a bound view never
                // reads a half-built list.
                SetNotifyProperty(value, Notifier.NotifyType.Validate);
                lock (_signatureReasonsLock)
                {
                    SignatureReasons.Clear();
                    if (value != null)
                    {
                        // Split keeps empty pieces: "A,,B" yields three reasons with an empty
                        // middle one, and "" yields one empty reason whose CSV reads back as ""
                        // rather than null.
                        foreach (string entry in value.Split(','))
                        {
                            SignatureReasons.Add(new SignatureReasonVM(entry));
                        }
                    }
                }
                // Runs on every set, unlike the other setters, because the collection is rebuilt
                // each time.
                SignalCanExecuteChanges();
            }
        }

        public bool IsDataGuardTabTimeoutEnabled
        {
            get => GetNotifyProperty<bool>();
            set
            {
                if (SetNotifyProperty(value))
                    SignalCanExecuteChanges();
            }
        }

        public int DataGuardTabTimeoutSeconds
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.DataGuardTabTimeoutSecRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public bool IsPasswordLockoutEnabled
        {
            get => GetNotifyProperty<bool>();
            set
            {
                if (SetNotifyProperty(value))
                    SignalCanExecuteChanges();
            }
        }

        public int MaxFailedAttempts
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.PasswordFailedAttemptsRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public bool IsPasswordExpirationEnabled
        {
            get => GetNotifyProperty<bool>();
            set
            {
                if (SetNotifyProperty(value))
                    SignalCanExecuteChanges();
            }
        }

        public int PasswordExpirationDelayInDays
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.PasswordExpirationDaysRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public int UserIDLengthMin
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.UserIDMinLengthRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                {
                    // Keeps min ≤ max. With max 6, setting min to 8 raises max to 8. The nested
                    // max setter then calls CoerceUserID(max: 8), which computes Math.Min(8, 8)
                    // for min and so leaves it unchanged.
                    CoerceUserID(min: range);
                    SignalCanExecuteChanges();
                }
            }
        }

        public int UserIDLengthMax
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.UserIDMaxLengthRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                {
                    // This is the mirror case: with min 6, setting max to 4 lowers min to 4.
                    CoerceUserID(max: range);
                    SignalCanExecuteChanges();
                }
            }
        }

        /// <summary>
        /// Each caller passes one bound, and only the opposite property is moved to respect it.
        /// </summary>
        private void CoerceUserID(int? min = null, int? max = null)
        {
            if (min.HasValue)
                UserIDLengthMax = Math.Max(min.Value, UserIDLengthMax);

            if (max.HasValue)
                UserIDLengthMin = Math.Min(max.Value, UserIDLengthMin);
        }

        public int PasswordLengthMin
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.PasswordMinLengthRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        /// <summary>
        /// This is a fixed value for the view. CreateConfigFromUI keeps the stored maximum instead,
        /// and HasChanges does not compare it.
        /// </summary>
        public int PasswordLengthMax => 150;

        /// <summary>
        /// RequiredUpperCase, RequiredLowerCase, RequiredNumerics and RequiredSpecial all use
        /// PasswordCharactersRange, and each is bounded on its own.
        /// </summary>
        public int RequiredUpperCase
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.PasswordCharactersRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public int RequiredLowerCase
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.PasswordCharactersRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public int RequiredNumerics
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.PasswordCharactersRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public int RequiredSpecial
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.PasswordCharactersRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        public int RequiredUniquePasswords
        {
            get => GetNotifyProperty<int>();
            set
            {
                var range = DataGuardConfigValidation.RequiredUniquePasswordsRange.GetBoundedValue(value);
                if (SetNotifyProperty(range, Notifier.NotifyType.Validate))
                    SignalCanExecuteChanges();
            }
        }

        /// <summary>
        /// Accessed under _signatureReasonsLock when items are added or removed. Its contents,
        /// joined by SignatureReasonsCsv, are what HasChanges, MatchesDefaults and saving compare
        /// and store.
        /// </summary>
        public ObservableCollection<SignatureReasonVM> SignatureReasons { get; set; }

        /// <summary>
        /// Set from the view; when it is non-null, the edit and remove commands can run.
        /// </summary>
        public SignatureReasonVM SelectedReason
        {
            get => GetNotifyProperty<SignatureReasonVM>();
            set => SetNotifyProperty(value);
        }

        public override bool HasDefaults => true;

        /// <summary>
        /// False whenever the page is read-only, and true before BindData has set _savedConfig.
        /// Otherwise it is true if any field differs from the saved config. Reasons are compared as
        /// joined strings, so reordering them counts as a change.
        /// </summary>
        public override bool HasChanges => !IsReadOnly && (
            _savedConfig == null ||
            IsUserIDReuseEnabled != _savedConfig.ReuseLastDataGuardID ||
            IsCommentRequired != _savedConfig.IsCommentRequired ||
            RequiredApproveSignatures != _savedConfig.RequiredApproveSignatures ||
            RequiredReviewSignatures != _savedConfig.RequiredReviewSignatures ||
            SignatureReasonsCsv != _savedConfig.SignatureReasons ||
            IsDataGuardTabTimeoutEnabled != _savedConfig.DataGuardTabTimeoutEnabled ||
            DataGuardTabTimeoutSeconds != _savedConfig.DataGuardTabTimeout ||
            IsPasswordLockoutEnabled != _savedConfig.PasswordLockoutEnabled ||
            MaxFailedAttempts != _savedConfig.PasswordMaxFailures ||
            IsPasswordExpirationEnabled != _savedConfig.PasswordExpirationEnabled ||
            PasswordExpirationDelayInDays != _savedConfig.PasswordExpirationDays ||
            UserIDLengthMin != _savedConfig.UserNameMinLength ||
            UserIDLengthMax != _savedConfig.UserNameMaxLength ||
            PasswordLengthMin != _savedConfig.PasswordMinLength ||
            RequiredUpperCase != _savedConfig.PasswordMinUpperCase ||
            RequiredLowerCase != _savedConfig.PasswordMinLowerCase ||
            RequiredNumerics != _savedConfig.PasswordMinNumeric ||
            RequiredSpecial != _savedConfig.PasswordMinSpecial ||
            RequiredUniquePasswords != _savedConfig.PasswordUniqueEntries);

        /// <summary>
        /// True when no defaults were loaded; otherwise every field must equal the default config,
        /// with reasons compared as joined strings.
        /// </summary>
        public override bool MatchesDefaults => _defaultConfig == null || (
            IsUserIDReuseEnabled == _defaultConfig.ReuseLastDataGuardID &&
            IsCommentRequired == _defaultConfig.IsCommentRequired &&
            RequiredApproveSignatures == _defaultConfig.RequiredApproveSignatures &&
            RequiredReviewSignatures == _defaultConfig.RequiredReviewSignatures &&
            SignatureReasonsCsv == _defaultConfig.SignatureReasons &&
            IsDataGuardTabTimeoutEnabled == _defaultConfig.DataGuardTabTimeoutEnabled &&
            DataGuardTabTimeoutSeconds == _defaultConfig.DataGuardTabTimeout &&
            IsPasswordLockoutEnabled == _defaultConfig.PasswordLockoutEnabled &&
            MaxFailedAttempts == _defaultConfig.PasswordMaxFailures &&
            IsPasswordExpirationEnabled == _defaultConfig.PasswordExpirationEnabled &&
            PasswordExpirationDelayInDays == _defaultConfig.PasswordExpirationDays &&
            UserIDLengthMin == _defaultConfig.UserNameMinLength &&
            UserIDLengthMax == _defaultConfig.UserNameMaxLength &&
            PasswordLengthMin == _defaultConfig.PasswordMinLength &&
            RequiredUpperCase == _defaultConfig.PasswordMinUpperCase &&
            RequiredLowerCase == _defaultConfig.PasswordMinLowerCase &&
            RequiredNumerics == _defaultConfig.PasswordMinNumeric &&
            RequiredSpecial == _defaultConfig.PasswordMinSpecial &&
            RequiredUniquePasswords == _defaultConfig.PasswordUniqueEntries);

        /// <summary>
        /// With _defaultConfig null, LoadFromConfig does nothing, so the fields stay as they are.
        /// </summary>
        protected override void ResetToDefaults() => LoadFromConfig(_defaultConfig);

        protected override void UndoChanges()
        {
            try
            {
                // Falls back to reading the database when nothing has been saved yet. On a
                // SqlException the error is logged and the fields keep their current values.
                var config = _savedConfig ?? ConfigDataService.FetchDataGuardConfig();
                LoadFromConfig(config);
            }
            catch (SqlException ex)
            {
                Log.Error(this, "Error reading DataGuard config from database", ex);
            }
        }

        protected override bool SaveChanges()
        {
            // A read-only user's edits are reverted instead of saved.
            if (IsReadOnly)
            {
                UndoChanges();
                return false;
            }

            // Built before the try so that GetErrors can inspect it in the catch. It needs
            // _savedConfig from BindData for the id and the stored password maximum.
            var config = CreateConfigFromUI();
            try
            {
                if (ConfigDataService.SaveConfig(config, ActiveSettings.Instance.CurrentUser, null))
                {
                    // Runs before _savedConfig is replaced, because ApplyNewWorkflowRequirements
                    // passes _savedConfig as the old config next to the new one.
                    ApplyNewWorkflowRequirements(config);
                    _savedConfig = config;
                    SignalCanExecuteChanges();
                    return true;
                }

                // Reached when SaveConfig returns false, and then the method returns false.
                DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError);
            }
            catch (ArgumentException ex)
            {
                // validation error
                var errors = DataGuardConfigValidation.GetErrors(config);
                // Each error goes on its own line after " - ": errors "a" and "b" become newline,
                // " - a", newline, " - b", and this text is appended to both the log entry and the
                // dialog message.
                var join = Environment.NewLine + " - ";
                var msg = join + string.Join(join, errors);

                Log.Info(this, $"User attempted to save DataGuardSettings with invalid values:{msg}", ex);

                DialogEventBus.ShowError(this, $"{DsResources.Error_SettingsContainErrors}{msg}");
            }

            return false;
        }

        #region Signature reasons

        /// <summary>
        /// Caps only additions made through AddReason; the SignatureReasonsCsv setter adds every
        /// entry it is given.
        /// </summary>
        private const int MAX_SIGNATURE_REASONS = 10;

        private bool CanAddReason => SignatureReasons.Count() < MAX_SIGNATURE_REASONS;
        public ICommand AddReasonCommand
        {
            get
            {
                // Created on the first read and stored with NotifyType.None, so later reads return
                // the same command without raising a notice. The edit and remove commands follow
                // the same pattern.
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => AddReason(), p => CanAddReason);
                    SetNotifyProperty(command, Notifier.NotifyType.None);
                }
                return command;
            }
        }

        private bool CanEditReason => SelectedReason != null;
        public ICommand EditReasonCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => EditReason(), p => CanEditReason);
                    SetNotifyProperty(command, Notifier.NotifyType.None);
                }
                return command;
            }
        }

        private bool CanRemoveReason => SelectedReason != null;
        public ICommand RemoveReasonCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => RemoveReason(), p => CanRemoveReason);
                    SetNotifyProperty(command, Notifier.NotifyType.None);
                }
                return command;
            }
        }

        public void AddReason()
        {
            // Checked again because the method is public and can be called without going through
            // the command.
            if (!CanAddReason)
                return;

            var p = new SignatureReasonDialogEventArgs { Title = DsResources.Settings_AddCustomSignatureReason };
            var canChange = DialogEventBus.AddSignatureReason(this, p);
            // Only a true result adds a reason, so any other result leaves the list unchanged. The
            // new text is read back from p after the dialog closes.
            if (canChange == true)
            {
                // save new option
                lock (_signatureReasonsLock) SignatureReasons.Add(new SignatureReasonVM(p.Reason));
            }
        }

        public void EditReason()
        {
            if (!CanEditReason)
                return;

            // Reuses the add dialog, with the current text filled in and an edit title.
            var p = new SignatureReasonDialogEventArgs
            {
                Reason = SelectedReason.Reason,
                Title = DsResources.Settings_EditCustomSignatureReason,
            };
            var canChange = DialogEventBus.AddSignatureReason(this, p);
            // The item is changed in place, so the collection's membership does not change and no
            // lock is taken. SignatureReasonsCsv reflects the new text on its next read.
            if (canChange == true)
            {
                // save new option
                SelectedReason.Reason = p.Reason;
            }
        }

        public void RemoveReason()
        {
            if (!CanRemoveReason)
                return;

            // The position is taken before removal so that the selection can move to whatever item
            // then occupies it.
            var index = SignatureReasons.IndexOf(SelectedReason);

            // Every item flagged IsSelected is removed, not only SelectedReason.
            var opts = GetSelectedReasons();
            foreach (var opt in opts)
            {
                lock (_signatureReasonsLock) SignatureReasons.Remove(opt);
            }

            // Clamped to the new last index: with five items and the last one removed, index 4
            // becomes 3. When the list ends up empty the index is -1 and nothing is selected.
            index = Math.Min(index, SignatureReasons.Count - 1);

            if (index >= 0)
                SignatureReasons[index].IsSelected = true;
        }

        #endregion Signature reasons

        /// <summary>
        /// Passes the still-current _savedConfig as the old config and the just-saved one as the
        /// new config to three data services.
        /// </summary>
        private void ApplyNewWorkflowRequirements(DataGuardConfig newConfig)
        {
            AuditTrailReportDataService.ApplyNewWorkflowRequirements(_savedConfig, newConfig);
            SampleResultReportDataService.ApplyNewWorkflowRequirements(_savedConfig, newConfig);
            ProtocolDataService.ApplyNewWorkflowRequirements(_savedConfig, newConfig);
        }

        #region Helpers

        private List<SignatureReasonVM> GetSelectedReasons()
        {
            return SignatureReasons.Where(p => p.IsSelected).ToList();
        }

        /// <summary>
        /// Null input is ignored. The setters run in order, and each applies its range and side
        /// effects. UserIDLengthMin is set before UserIDLengthMax, so with current 4..6 and stored
        /// 8..10, min 8 first raises max to 8 and then max becomes 10. Unsaved edits are
        /// overwritten.
        /// </summary>
        private void LoadFromConfig(DataGuardConfig config)
        {
            if (config != null)
            {
                IsUserIDReuseEnabled = config.ReuseLastDataGuardID;
                IsCommentRequired = config.IsCommentRequired;
                RequiredApproveSignatures = config.RequiredApproveSignatures;
                RequiredReviewSignatures = config.RequiredReviewSignatures;
                SignatureReasonsCsv = config.SignatureReasons;
                IsDataGuardTabTimeoutEnabled = config.DataGuardTabTimeoutEnabled;
                DataGuardTabTimeoutSeconds = config.DataGuardTabTimeout;
                IsPasswordLockoutEnabled = config.PasswordLockoutEnabled;
                MaxFailedAttempts = config.PasswordMaxFailures;
                IsPasswordExpirationEnabled = config.PasswordExpirationEnabled;
                PasswordExpirationDelayInDays = config.PasswordExpirationDays;
                UserIDLengthMin = config.UserNameMinLength;
                UserIDLengthMax = config.UserNameMaxLength;
                PasswordLengthMin = config.PasswordMinLength;
                RequiredUpperCase = config.PasswordMinUpperCase;
                RequiredLowerCase = config.PasswordMinLowerCase;
                RequiredNumerics = config.PasswordMinNumeric;
                RequiredSpecial = config.PasswordMinSpecial;
                RequiredUniquePasswords = config.PasswordUniqueEntries;
            }
        }

        /// <summary>
        /// Copies each bound property into a new config. The id and the password maximum come from
        /// _savedConfig, so _savedConfig must be set.
        /// </summary>
        private DataGuardConfig CreateConfigFromUI()
        {
            return new DataGuardConfig()
            {
                DataGuardConfigId = _savedConfig.DataGuardConfigId,
                PasswordExpirationEnabled = IsPasswordExpirationEnabled,
                PasswordExpirationDays = PasswordExpirationDelayInDays,
                PasswordLockoutEnabled = IsPasswordLockoutEnabled,
                PasswordMaxFailures = MaxFailedAttempts,
                UserNameMinLength = UserIDLengthMin,
                UserNameMaxLength = UserIDLengthMax,
                PasswordMinLength = PasswordLengthMin,
                // The page has no control for the maximum, so the stored one is kept.
                PasswordMaxLength = _savedConfig.PasswordMaxLength,
                PasswordMinUpperCase = RequiredUpperCase,
                PasswordMinLowerCase = RequiredLowerCase,
                PasswordMinNumeric = RequiredNumerics,
                PasswordMinSpecial = RequiredSpecial,
                PasswordUniqueEntries = RequiredUniquePasswords,
                ReuseLastDataGuardID = IsUserIDReuseEnabled,
                DataGuardTabTimeoutEnabled = IsDataGuardTabTimeoutEnabled,
                DataGuardTabTimeout = DataGuardTabTimeoutSeconds,
                IsCommentRequired = IsCommentRequired,
                RequiredApproveSignatures = RequiredApproveSignatures,
                RequiredReviewSignatures = RequiredReviewSignatures,
                SignatureReasons = SignatureReasonsCsv,
            };
        }

        #endregion Helpers

        /// <summary>
        /// Must run before editing or saving, because it fetches the defaults and the saved config
        /// that the comparison and save members rely on.
        /// </summary>
        public override void BindData()
        {
            _defaultConfig = ConfigDataService.GetDefaultDataGuardConfig();
            _savedConfig = ConfigDataService.FetchDataGuardConfig();
            // A stored list exactly equal to this literal is replaced, in the fetched object only,
            // by the default list before loading. The page then shows the defaults and HasChanges
            // compares against them, while the database keeps the old text until a save. A null
            // list is left alone.
            if (_savedConfig.SignatureReasons?.Equals("Reviewed Result,Approved Result,Rejected Result") ?? false)
            {
                _savedConfig.SignatureReasons = _defaultConfig.SignatureReasons;
            }
            LoadFromConfig(_savedConfig);
            SignalCanExecuteChanges();
        }

        /// <summary>
        /// Reloads only the saved config and reuses _defaultConfig from BindData for the same list
        /// replacement. Every field is reloaded, not just the reasons, so unsaved edits in any
        /// field are discarded.
        /// </summary>
        public void UpdateReasons() {
            _savedConfig = ConfigDataService.FetchDataGuardConfig();
            if (_savedConfig.SignatureReasons?.Equals("Reviewed Result,Approved Result,Rejected Result") ?? false)
            {
                _savedConfig.SignatureReasons = _defaultConfig.SignatureReasons;
            }
            LoadFromConfig(_savedConfig);
            SignalCanExecuteChanges();
        }

        /// <summary>
        /// IsReadOnly has no stored value, so its notice is raised here to make bindings re-read
        /// the permission for the new user.
        /// </summary>
        private void HandleCurrentUserChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsReadOnly));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Removing the handler releases the reference that EventBus holds to this instance
                // through it.
                EventBus.CurrentUserChanged -= HandleCurrentUserChanged;
            }
        }
    }
}
