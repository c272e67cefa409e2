using System.Collections.Generic;
using System.Linq;

using SelvaRa.ViewModels.Main;
using SelvaRa.ViewModels.Pages;

using SelvaRa.Objects.Data.Constants;
using SelvaRa.Localization;

using Settings = SelvaRa.Objects.Application.Settings;

namespace SelvaRa.ViewModels
{
    /// <summary>
    /// Side bar menu of the main work area
    /// </summary>
    public partial class SelvaRaViewModel
    {
        /// <summary>
        /// Builds the menu categories and their page options for the current user, and the
        /// actions (import, open and close an archive, refresh). A page or action the user may not
        /// use is disabled; the DataGuard pages show only with DataGuard, the application password
        /// page only without it. A category expands the sidebar.
        /// </summary>
        void BuildMenu()
        {
            var settings = Settings.ActiveSettings.Instance;
            var dataGuard = settings.IsDataGuardEnabled;

            bool Has(params Permission[] permissions) => settings.HasAnyPermissions(permissions);

            void AddPage(MenuCategory category, PageType pageType, bool isEnabled, bool isVisible = true)
            {
                AddPageToCategory(category, pageType, isEnabled);
                category.Options.Last().IsVisible = isVisible;
                _pages[pageType].IsEnabled = isEnabled && isVisible;
            }

            var data = new MenuCategory(DsResources.History, "Data", CreateIcon("data.png", "data_hover.png", "data_selected.png", "data_disabled.png"), ExpandCommand);
            AddPage(data, PageType.SampleResults, Has(Permission.ViewUserResultHistory, Permission.ViewUserResultReports));
            AddPage(data, PageType.ProtocolResults, Has(Permission.ViewUserResultHistory, Permission.ViewCalibrationHistory, Permission.ViewVerificationHistory, Permission.ViewValidationHistory));

            var guard = new MenuCategory(DsResources.DataGuard, "DataGuard", CreateIcon("dataguard.png", "dataguard_hover.png", "dataguard_selected.png", "dataguard_disabled.png"), ExpandCommand);
            AddPage(guard, PageType.Users, Has(Permission.ViewUserList, Permission.AddUser), dataGuard);
            AddPage(guard, PageType.UserRoles, Has(Permission.ManageRoles), dataGuard);
            AddPage(guard, PageType.Analyzers, Has(Permission.ManageAnalyzerLocations), dataGuard);
            AddPage(guard, PageType.SecuritySettings, Has(Permission.ManageDataGuardSettings), dataGuard);
            AddPage(guard, PageType.AuditTrail, Has(Permission.ViewAnalyzerAuditTrail, Permission.ViewSelvaRaAuditTrail), dataGuard);
            AddPage(guard, PageType.ApplicationPassword, true, !dataGuard);

            var database = new MenuCategory(DsResources.Database, "Database", CreateIcon("database.png", "database_hover.png", "database_selected.png", "database_disabled.png"), ExpandCommand);
            AddPage(database, PageType.Database, Has(Permission.ArchiveDatabase, Permission.BackupDatabase, Permission.RestoreDatabase, Permission.ConfigureArchiveSettings, Permission.ConfigureBackupSettings));
            AddPage(database, PageType.AutoImports, Has(Permission.ImportDataFile), settings.IsServerInstall);
            AddPage(database, PageType.Errors, Has(Permission.ViewAnalyzerErrorHistory, Permission.ViewSelvaRaErrorHistory));
            AddPage(database, PageType.Activations, Has(Permission.ActivateFeatures));

            var config = new MenuCategory(_pages[PageType.Settings].Name, "Settings", CreateIcon("settings.png", "settings_hover.png", "settings_selected.png", "settings_disabled.png"), ExpandCommand);
            AddPage(config, PageType.Settings, true);

            var help = new MenuCategory(DsResources.Help, "Help", CreateIcon("help.png", "help_hover.png", "help_selected.png", "help_disabled.png"), ExpandCommand);
            AddPage(help, PageType.About, true);

            MenuItems = new List<MenuCategory>
            {
                data,
                guard,
                database,
                config,
                help,
                new MenuAction(DsResources.btn_Import, "Import", CreateIcon("import.png", "import_hover.png", "import_selected.png", "import_disabled.png"), ImportDataFileCommand) { IsEnabled = Has(Permission.ImportDataFile) },
                new MenuAction(DsResources.Permission_LoadArchiveFile, "OpenArchive", CreateIcon("open.png", "open_hover.png", "open_selected.png", "open_disabled.png"), OpenArchiveCommand) { IsEnabled = Has(Permission.LoadArchiveFile) },
                new MenuAction(DsResources.CloseArchive, "CloseArchive", CreateIcon("close.png", "close_hover.png", "close_selected.png", "close_disabled.png"), CloseArchiveCommand),
                new MenuAction(DsResources.Data_RefreshAll, "RefreshAll", CreateIcon("refresh.png", "refresh_hover.png", "refresh_selected.png", "refresh_disabled.png"), RefreshAllCommand),
            }.AsReadOnly();

            if (CurrentPage?.IsEnabled != true)
            {
                // At start, or when the user may no longer open the shown page, the first page the
                // user may open is shown.
                CurrentPage = _pages.Values.FirstOrDefault(p => p.IsEnabled);
            }
            else
            {
                CurrentCategory = MenuItems.FirstOrDefault(IsAssignedPageForCategory);
                if (CurrentCategory != null)
                    CurrentCategory.IsSelected = true;
            }
        }
    }
}
