using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using SelvaRa.Dialogs;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Windows.ActiveDirectory;
using SelvaRa.Library.Wpf.Dialogs.Splash;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using SelvaRa.Services.Sql;
using SelvaRa.ViewModels;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Events;
using ExitCode = SelvaRa.AppStart.ExitCode;
using PasswordAction = SelvaRa.Objects.Events.ApplicationPasswordEventArgs.ApplicationPasswordAction;

namespace SelvaRa
{
    public partial class App : Application
    {
        DialogEventManager _dialogEventManager;
        Log4NetLogHandler _logHandler;
        SelvaRaViewModel _shell;
        ScheduleAgent _scheduleAgent;
        string _title;
        bool _showingRestore;

        #region Start
        protected override void OnStartup(StartupEventArgs e)
        {
            // Logging first: the library's log entries go to log4net, configured in App.config.
            log4net.Config.XmlConfigurator.Configure();
            _logHandler = new Log4NetLogHandler();
            DispatcherUnhandledException += HandleDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += HandleDomainUnhandledException;
            base.OnStartup(e);

            var version = AppConstants.AppVersion;
            _title = string.Format("SelvaRa Elite v{0:00}.{1:00}.{2:000}", version.Major, version.Minor, version.Build);
            Log.Info("Starting " + _title);

            var splashContext = new SplashDialogViewModel(_title);
            new SplashScreen(splashContext).Show();

            LanguageManager.SetSupportedLanguages(AppConstants.SupportedLanguages);
            LanguageManager.LoadLanguage(LanguageManager.GetLanguage(CultureInfo.InstalledUICulture.Name));

            CefUtil.EnsureCefInitialized();

            var mainWindow = new MainWindow { Title = _title };
            MainWindow = mainWindow;
            _dialogEventManager = new DialogEventManager(mainWindow);

            splashContext.SetStatus(DsResources.Database);
            if (!AppStart.ConnectDatabase())
            {
                splashContext.Close();
                DialogEventBus.ShowError(this, DsResources.Error_FailedToConnectToDatabase, DsResources.Database, true);
                Shutdown((int)ExitCode.NoDatabaseConnection);
                return;
            }

            // Settings are read before the integrity check, the audit entry and the login, which
            // all read ActiveSettings.Instance.
            ActiveSettings.Initialize(SettingsServiceFacade.Instance, new SecureString());
            LanguageManager.LoadLanguage(ActiveSettings.Instance.Language, ActiveSettings.Instance.DecimalSeparator);
            // The locale is applied again whenever the settings change: at a login (a user's own
            // locale under DataGuard) and when saved settings are read again.
            ActiveSettings.Instance.PropertyChanged += HandleActiveSettingsChanged;
            splashContext.Close();
            if (!ActiveSettings.Instance.IsConnectionAllowed)
            {
                DialogEventBus.ShowError(this, DsResources.Error_FailedToConnectToDatabase, DsResources.Database, true);
                Shutdown((int)ExitCode.NoDatabaseConnection);
                return;
            }

            // The security table is checked on every start; a failure recorded earlier counts too.
            // The start goes on only once the database is restored.
            if (!new TableInfoDataService().VerifySecurityTable(false) || ActiveSettings.Instance.HasIntegrityFailure)
            {
                if (!ShowIntegrityFailureRestore())
                {
                    Shutdown((int)ExitCode.CrcSecurityCheckFailed);
                    return;
                }
                ActiveSettings.Instance.Reload();
            }

            DsAuditTrail.Add(DsAuditEvent.ApplicationStarted, null, _title);

            var loginResult = RunLogin(false);
            if (loginResult != ExitCode.Successful)
            {
                Shutdown((int)loginResult);
                return;
            }

            // The saved auto import, backup and archive schedules run where those jobs may run.
            if (ActiveSettings.Instance.IsServerInstall)
            {
                _scheduleAgent = new ScheduleAgent();
                _scheduleAgent.Start();
            }

            EventBus.CrcFailureDetected += HandleCrcFailureDetected;
            EventBus.DsDatabaseRestored += HandleDsDatabaseRestored;
            ViewModelEventBus.ReloadUIRequested += HandleReloadUIRequested;
            SystemEvents.SessionSwitch += HandleSessionSwitch;

            _shell = new SelvaRaViewModel(_title);
            mainWindow.DataContext = _shell;
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            mainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (ActiveSettings.Instance?.IsConnectionAllowed == true)
                DsAuditTrail.Add(DsAuditEvent.ApplicationClosed, ActiveSettings.Instance.CurrentUser, _title);
            SystemEvents.SessionSwitch -= HandleSessionSwitch;
            _scheduleAgent?.Dispose();
            _shell?.Dispose();
            _dialogEventManager?.Dispose();
            _logHandler?.Dispose();
            Log.Info("SelvaRa exits with code " + e.ApplicationExitCode);
            base.OnExit(e);
        }

        /// <summary>
        /// Under DataGuard a user signs in (or, to unlock, the signed-in user signs again);
        /// otherwise the application password is asked for when one is set.
        /// </summary>
        ExitCode RunLogin(bool unlock)
        {
            Log.Info("Is DG activated? " + ActiveSettings.Instance.IsDataGuardEnabled);
            if (ActiveSettings.Instance.IsDataGuardEnabled)
            {
                if (ActiveSettings.Instance.AuthenticationMode == AuthenticationMode.ActiveDirectory && !DirectoryUtility.CheckADServerAvailable())
                {
                    DialogEventBus.ShowError(this, DsResources.Error_AuthenticationUnavailable, DsResources.SignatureReason_Login, true);
                    Log.Error("AD Server not available");
                    return ExitCode.ActiveDirectoryUnavailable;
                }

                var request = new SignatureRequest(unlock ? SignatureActionType.Unlock : SignatureActionType.Login)
                {
                    DialogTitle = _title,
                    RequestTitle = unlock ? DsResources.Signature_Unlock : DsResources.SignatureReason_Login,
                    AllowComment = false,
                    ShowActionAndPermissions = false,
                    ShowHelp = true,
                    RequiredSigner = unlock ? ActiveSettings.Instance.CurrentUser : null
                };
                User user = DialogEventBus.GetSignature(this, request) == true ? request.Response?.Signer : null;
                if (user is null)
                {
                    Log.Info("Login cancelled");
                    return ExitCode.LoginCanceled;
                }

                Log.Info("Login as : " + user.UserName);
                if (!unlock)
                    ActiveSettings.Instance.SetCurrentUser(user.UserId);
            }
            else
            {
                SystemConfig sysConfig = ConfigDataService.FetchSystemConfig();
                bool applicationPasswordNeeded = sysConfig?.ApplicationPassword is not null;
                Log.Info("Application password needed = " + applicationPasswordNeeded);
                if (applicationPasswordNeeded)
                {
                    var eventArgs = new ApplicationPasswordEventArgs(sysConfig, unlock ? PasswordAction.Unlock : PasswordAction.Login);
                    if (DialogEventBus.EditApplicationPassword(this, eventArgs) == false)
                    {
                        Log.Error("Application password couldn't be verified.");
                        return ExitCode.LoginCanceled;
                    }
                }
            }
            return ExitCode.Successful;
        }

        /// <summary>
        /// Shows the restore that an integrity failure asks for; true once the database is restored.
        /// </summary>
        bool ShowIntegrityFailureRestore()
        {
            var vm = new IntegrityFailureRestoreDialogVM();
            var dialog = new IntegrityFailureRestoreDialog(vm);
            if (MainWindow != null && MainWindow.IsLoaded)
                dialog.Owner = MainWindow;
            dialog.ShowDialog();
            return vm.DatabaseRestored;
        }

        /// <summary>
        /// Builds a new shell for the window, after a new login when asked.
        /// </summary>
        void ReloadShell(bool forceLogin)
        {
            // An activation changes what the login and the shell offer.
            ActiveSettings.Instance.Reload();
            if (forceLogin)
            {
                var loginResult = RunLogin(false);
                if (loginResult != ExitCode.Successful)
                {
                    Shutdown((int)loginResult);
                    return;
                }
            }

            var oldShell = _shell;
            _shell = new SelvaRaViewModel(_title);
            MainWindow.DataContext = _shell;
            oldShell?.Dispose();
        }
        #endregion

        #region Event Handlers
        void HandleReloadUIRequested(object sender, ReloadUiEventArgs e)
        {
            Dispatcher.Invoke(() => ReloadShell(e.ForceLogin));
        }

        void HandleActiveSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.Invoke(() => LanguageManager.LoadLanguage(ActiveSettings.Instance.Language, ActiveSettings.Instance.DecimalSeparator));
        }

        void HandleCrcFailureDetected(object sender, CrcFailureEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                // Each failing query signals again; one restore dialog at a time.
                if (_showingRestore)
                    return;
                _showingRestore = true;
                try
                {
                    // A restore signals DsDatabaseRestored, which rebuilds the shell.
                    if (!ShowIntegrityFailureRestore() && e.ReloadUI)
                        ReloadShell(false);
                }
                finally
                {
                    _showingRestore = false;
                }
            });
        }

        void HandleDsDatabaseRestored(object sender, EventArgs e)
        {
            // The restored database may hold other settings and users: sign in again.
            Dispatcher.Invoke(() =>
            {
                ActiveSettings.Instance.SetCurrentUser(0);
                ActiveSettings.Instance.Reload();
                ReloadShell(true);
            });
        }

        void HandleSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // Unlocking the Windows session unlocks the app only with a new login.
            if (e.Reason != SessionSwitchReason.SessionUnlock)
                return;
            Dispatcher.Invoke(() =>
            {
                var result = RunLogin(true);
                if (result != ExitCode.Successful)
                    Shutdown((int)result);
            });
        }

        void HandleDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Log.Fatal(this, "Unhandled exception", e.Exception);
            e.Handled = true;
            Shutdown((int)ExitCode.DispatchUncaughtException);
        }

        static void HandleDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.Fatal(sender, "Unhandled exception", e.ExceptionObject as Exception);
            Environment.Exit((int)ExitCode.DomainUncaughtException);
        }
        #endregion
    }
}
