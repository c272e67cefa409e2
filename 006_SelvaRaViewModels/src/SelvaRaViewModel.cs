using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;

using SelvaRa.ViewModels.Events;
using SelvaRa.ViewModels.Pages;
using SelvaRa.ViewModels.Pages.Configuration;
using SelvaRa.ViewModels.Pages.DataGuard;
using SelvaRa.ViewModels.Main;
using SelvaRa.ViewModels.Pages.DataHistory;
using SelvaRa.ViewModels.Pages.Help;
using SelvaRa.ViewModels.Pages.Management;

using SelvaRa.Library;
using SelvaRa.Library.Wpf.Dialogs;

using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Localization;
using SelvaRa.ViewModels.Data;

using Settings = SelvaRa.Objects.Application.Settings;

namespace SelvaRa.ViewModels
{
    /// <summary>
    /// Main work area view model
    /// </summary>
    public partial class SelvaRaViewModel : Notifier, IDisposable
    {                
        /// <summary>
        /// Constructor for SelvaRaViewModel
        /// </summary>
        /// <param name="appVersion"></param>
        public SelvaRaViewModel(string appVersion)
        {
            //construct the pages dictionary
            _pages = new Dictionary<PageType, PageContent>
            {
                {PageType.SampleResults, new SampleResultsPageVM() },
                {PageType.ProtocolResults, new ProtocolResultsPageVM() },
                {PageType.Database, new DatabaseAdminVM() },
                {PageType.Errors, new ErrorPageVM() },
                {PageType.Settings, new SettingPageVM() },
                {PageType.Users, new UserListVM() },
                {PageType.UserRoles, new UserRoleListVM() },
                {PageType.Analyzers, new GeographySettingsVM() },
                {PageType.SecuritySettings, new DataGuardSettingsVM() },
                {PageType.AuditTrail, new AuditTrailVM() },
                {PageType.About, new AboutVM() },
                {PageType.Activations, new ActivationsVM() },
                {PageType.ApplicationPassword, new ApplicationPasswordVM() },
                {PageType.AutoImports, new AutoImportsVM() },
            };

            //build the menu
            BuildMenu();
            
            //Check for existing app errors
            CheckAppErrorState();
            
            //listen for changes to current user or new app errors
            EventBus.CurrentUserChanged += HandleCurrentUserChanged;
            // Both handlers are attached to a static event bus, so this instance stays reachable
            // until they are removed; Dispose detaches them before disposing the pages.
            EventBus.DsAppErrorListChanged += HandleDsAppErrorListChanged;

            //set the version label
            AppVersion = appVersion;

            // Null when no user is signed in, which leaves the label empty rather than failing.
            ActiveUser = Settings.ActiveSettings.Instance.CurrentUser?.FullName;
        }

        /// <summary>
        /// Observable collection of MenuCategories
        /// </summary>
        public IEnumerable<MenuCategory> MenuItems
        {
            get => GetNotifyProperty<IEnumerable<MenuCategory>>();
            private set => SetNotifyProperty(value, NotifyType.PropertyOnly);
        }

        /// <summary>
        /// bool indicating whether the sidebar is expanded
        /// </summary>
        public bool IsExpanded
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value, NotifyType.PropertyOnly);
        }

        /// <summary>
        /// The currently selected and displayed MenuCategory
        /// </summary>
        public MenuCategory CurrentCategory
        {
            get => GetNotifyProperty<MenuCategory>();
            private set => SetNotifyProperty(value, NotifyType.PropertyOnly);
        }

        /// <summary>
        /// The currently selected and displayed PageContent
        /// One of the Pages created in the ctor
        /// </summary>
        public PageContent CurrentPage
        {
            get => GetNotifyProperty<PageContent>();
            private set
            {
                // Captured before the set so that the previous page can be marked inactive once
                // the new one is stored.
                var oldValue = CurrentPage;
                
                // The category and active flags are touched only when the value really changed, so
                // reselecting the shown page leaves them as they are.
                if (SetNotifyProperty(value, NotifyType.PropertyOnly))
                {
                    // Expects value to be non-null and listed under some menu category; a null
                    // page or a page missing from the menu makes CurrentCategory null and the next
                    // line throws.
                    CurrentCategory = MenuItems.FirstOrDefault(p => p.Options.Any(o => (PageType?)o.CommandParameter == value.Type));
                    CurrentCategory.IsSelected = true;

                    // Null on the first assignment, when no page has been shown yet.
                    if (oldValue != null)
                        oldValue.IsActive = false;

                    if (value != null)
                        value.IsActive = true;
                }
            }
        }

        /// <summary>
        /// Indicates if the DataGuard elements are visible or not
        /// </summary>
        public bool ShowUser
        {
            get
            {
                // Read live from the settings with no change notification, so the binding shows
                // the value from when it was last evaluated.
                return Settings.ActiveSettings.Instance.IsDataGuardEnabled;
            }
        }

        /// <summary>
        /// Full name of the active user
        /// </summary>
        public string ActiveUser
        {
            get => GetNotifyProperty<string>();
            private set => SetNotifyProperty(value, NotifyType.PropertyOnly);
        }

        /// <summary>
        /// Show or hide the error button
        /// </summary>
        public bool ShowError
        {
            get => GetNotifyProperty<bool>();
            private set => SetNotifyProperty(value, NotifyType.PropertyOnly);
        }

        /// <summary>
        /// Permission used for showing the errors
        /// </summary>
        bool HasViewErrorPermission => Settings.ActiveSettings.Instance.HasPermission(Permission.ViewSelvaRaErrorHistory);

        /// <summary>
        /// Show the error log with configurable permissions
        /// </summary>
        public ICommand ShowErrorsCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(p2 =>
                    {
                        if (HasViewErrorPermission)
                        {
                            var page = _pages[PageType.Errors];

                            if (page.IsEnabled)
                            {
                                // CurrentPage is dereferenced without a null check, so this
                                // assumes some page was assigned before the command can run.
                                if (CurrentPage.HasUnsavedChanges())
                                {
                                    DialogEventBus.ShowInfo(this, DsResources.Maint_UnsavedChanges, DsResources.Caption_UnsavedChanges, true);
                                }
                                else
                                {
                                    // The errors page is shown and its SelvaRa errors section is
                                    // selected, so the button lands on the application error list.
                                    CurrentPage = page;
                                    (page as ErrorPageVM).SelvaRaErrors.IsSelected = true;
                                }

                                // The sidebar collapses even when the switch was refused for
                                // unsaved changes.
                                IsExpanded = false;
                            }


                            // Raised unconditionally so the bound view snaps back to the current
                            // page when a switch was refused or the page is disabled.
                            this.OnPropertyChanged("CurrentPage");
                        }

                    }, p2 => HasViewErrorPermission);

                    // Cached without notification so each read of the property returns the same
                    // command instance.
                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// set the app version string for display
        /// </summary>
        public string AppVersion { get; }

        /// <summary>
        /// Set the visible page content when a menu is selected
        /// Page content is retrieved through the _pages dictionary
        /// based on the PageType parameter (set in XAML)
        /// </summary>
        ICommand PageSelectedCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    // The parameter is the PageType stored on each menu option; a value not in
                    // _pages throws KeyNotFoundException.
                    command = new RelayCommand<PageType>(p2 =>
                    {
                        var page = _pages[p2];

                        if (page.IsEnabled)
                        {
                            // A page with unsaved changes blocks the switch and only shows a
                            // notice; the user has to save or discard first.
                            if (CurrentPage.HasUnsavedChanges())
                            {
                                DialogEventBus.ShowInfo(this, DsResources.Maint_UnsavedChanges, DsResources.Caption_UnsavedChanges, true);
                            }
                            else
                            {
                                CurrentPage = page;
                            }

                            IsExpanded = false;
                        }

                        // Notifies even when nothing changed, so a selection the view made on its
                        // own is reverted to the page actually shown.
                        this.OnPropertyChanged("CurrentPage");
                    });

                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// A menu category expands the sidebar, which shows the category's pages
        /// </summary>
        ICommand ExpandCommand => GetNotifyProperty<ICommand>(() => new RelayCommand(p2 => IsExpanded = true));

        /// <summary>
        /// Import Data Files 
        /// <para/> Show the DataImport Dialog
        /// </summary>
        ICommand ImportDataFileCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(p2 =>
                    {
                        this.IsExpanded = false;
                        DialogEventBus.ImportDataFiles(this);
                    });

                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// Refresh All Data 
        /// <para/>
        /// Reload Settings from the DataBase
        /// <para/>
        /// Reload Custom Data
        /// </summary>
        ICommand RefreshAllCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(p2 =>
                    {
                        // The wait cursor is cleared further down only on the normal path; an
                        // exception from Reload leaves it set.
                        Mouse.OverrideCursor = Cursors.Wait;

                        IsExpanded = false;
                        // Activations and the DataGuard flag are captured before Reload so they
                        // can be compared with the reloaded state.
                        var activations      = Settings.ActiveSettings.Instance.Activations;
                        var hadDataGuard     = Settings.ActiveSettings.Instance.IsDataGuardEnabled;

                        Settings.ActiveSettings.Instance.Reload();
            
                        // Activations are compared by creation date; null on both sides counts as
                        // no change.
                        var activationChange = activations?.CreationDate != Settings.ActiveSettings.Instance.Activations?.CreationDate;
            
                        // Only one reaction runs: DataGuard becoming enabled takes precedence over
                        // an activation change, which takes precedence over a plain data refresh.
                        if (!hadDataGuard && Settings.ActiveSettings.Instance.IsDataGuardEnabled)
                        {
                            EventBus.OnDsDatabaseRestored(this);
                        }
                        else
                        if (activationChange)
                        {
                            // A changed activation rebuilds the UI instead of only refreshing the
                            // data.
                            ViewModelEventBus.ReloadUI(this, false);
                        }
                        else
                        {
                            EventBus.RefreshAllData(this);
                        }

                        Mouse.OverrideCursor = null;

                        // The completion message is shown only when a connection is allowed.
                        if(Settings.ActiveSettings.Instance.IsConnectionAllowed)
                            DialogEventBus.ShowInfo(this, DsResources.Data_RefreshAll, DsResources.Caption_RefreshComplete, true);
                    });

                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// Open a file option 
        /// <para/> Show an OpenFileDialog 
        /// <para/> query the db with the selected files
        /// </summary>
        ICommand OpenArchiveCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(p2 =>
                    {
                        IsExpanded = false;
                        // The work is delegated to the shared data source manager, and the command
                        // parameter is passed through unchanged.
                        DataSourceManager.Instance.LoadArchiveCommand.Execute(p2); 
                    }, p2 => Settings.ActiveSettings.Instance.HasLocalDb && !DataSourceManager.Instance.IsArchiveLoaded);

                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// close all queried data
        /// <para/> return to the db only query mode
        /// </summary>
        ICommand CloseArchiveCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(p2 =>
                    {
                        IsExpanded = false;
                        DataSourceManager.Instance.CloseArchiveCommand.Execute(p2);
                    }, r => DataSourceManager.Instance.IsArchiveLoaded);

                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// Event handler to set the label of the user QC
        /// </summary>
        void HandleCurrentUserChanged(object sender, EventArgs e)
        {
            // After a user change the shown page may now be disabled, so the first enabled page in
            // dictionary order is shown instead.
            if (CurrentPage?.IsEnabled != true)
                CurrentPage = _pages.Values.FirstOrDefault(p => p.IsEnabled);

            ActiveUser = Settings.ActiveSettings.Instance.CurrentUser?.FullName;
            // The menu is rebuilt after the user label changes so that option enablement follows
            // the new user.
            BuildMenu();
        }

        /// <summary>
        /// EventBus handler for changes to the app error list
        /// </summary>
        void HandleDsAppErrorListChanged(object sender, EventArgs e)
        {
            CheckAppErrorState();
        }

        /// <summary>
        /// Check the application error state
        /// </summary>
        void CheckAppErrorState()
        {
            //Check for existing app errors
            var page = _pages[PageType.Errors];
            // The error button is visible only while unacknowledged errors remain.
            ShowError = ((ErrorPageVM)page).SelvaRaErrors.HasUnacknowledgedErrors;
        }

        /// <summary>
        /// Nothing stores the new command here, so each read of the property creates a fresh
        /// RelayCommand.
        /// </summary>
        public ICommand ExitCommand => GetNotifyProperty<ICommand>() ?? new RelayCommand(p2 =>
        {
            IsExpanded = false;
            var args = new MessageDialogEventArgs(DsResources.Question_ExitApplication, DsResources.btn_Exit, DialogMessageType.Information, DialogButtons.AcceptCancel)
            {
                AcceptText  = DsResources.btn_Exit,
                DeclineText = DsResources.btn_Cancel
            };

            DialogEventBus.ShowMessage(this, args);

            // Only an explicit accept exits; Cancel or closing the dialog leaves a false or null
            // result.
            if(args.DialogResult == true)
                Application.Current.Shutdown();

        });
        

        /// <summary>
        /// Utility method for creating a MenuIcon with 4 state icons
        /// </summary>
        MenuIcon CreateIcon(string normal, string hover, string selected, string disabled)
        {
            // The four icon paths are pack-style resource paths inside the SelvaRa assembly's
            // Assets/Icons folder; each argument is a file name relative to that folder.
            return new MenuIcon
            {
                Normal = $"/SelvaRa;component/Assets/Icons/{normal}",
                Hover = $"/SelvaRa;component/Assets/Icons/{hover}",
                Selected = $"/SelvaRa;component/Assets/Icons/{selected}",
                Disabled  = $"/SelvaRa;component/Assets/Icons/{disabled}"
            };
        }
        
        public void Dispose()
        {
            EventBus.CurrentUserChanged -= HandleCurrentUserChanged;
            EventBus.DsAppErrorListChanged -= HandleDsAppErrorListChanged;
            // Each page in the dictionary is disposed exactly once; the dictionary itself stays
            // populated.
            foreach (var page in _pages.Values)
            {
                page.Dispose();
            }
        }
        
        /// <summary>
        /// Dereferences CurrentPage, so it must not be called before a page has been shown.
        /// </summary>
        bool IsAssignedPageForCategory(MenuCategory p) => p.Options.Any(o => (PageType?)o.CommandParameter == CurrentPage.Type);
        void AddPageToCategory(MenuCategory pageCategory, PageType pageType, bool isEnabled)
        {
            // The option shows the page's Name, uses the enum name as its key, and passes the
            // PageType as the parameter that PageSelectedCommand looks up.
            pageCategory.addOption(new MenuOption(_pages[pageType].Name, pageType.ToString(), PageSelectedCommand, pageType) { IsEnabled = isEnabled });
        }

        /// <summary>
        /// Contains static content pages
        /// </summary>
        readonly Dictionary<PageType, PageContent> _pages;

    }
}
