using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using SelvaRa.Library;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.ViewModels;
using SelvaRa.ViewModels.Main;
using SelvaRa.ViewModels.Pages;
using SelvaRa.ViewModels.Pages.Configuration;
using SelvaRa.ViewModels.Pages.Help;
using Xunit;

namespace SelvaRa.Tests.ViewModels
{
    /// <summary>
    /// What a DataGuard user may use in the shell and on the settings page. ActiveSettings is
    /// process-wide, so these run in the serial collection.
    /// </summary>
    [Collection("LanguageManagerTests")]
    public class ShellPermissionTests
    {
        static SettingsService SignInUnderDataGuard(params Permission[] permissions)
        {
            var service = new SettingsService { Activations = new Activations { Features = { SoftwareFeature.DataGuard } } };
            service.Permissions.AddRange(permissions);
            ActiveSettings.Initialize(service, new SecureString());
            ActiveSettings.Instance.SetCurrentUser(3);
            return service;
        }

        [Fact]
        public void EachGlobalSettingsGroupIsOpenOnlyToItsSetDefaultPermission()
        {
            var service = SignInUnderDataGuard();
            // The locale group lists the languages the app supports, which the app's start sets.
            LanguageManager.SetSupportedLanguages(AppConstants.SupportedLanguages);
            var page = new SettingPageVM(service);
            page.BindData();
            Assert.Equal(AppSettingsSource.Default, page.SelectedSource);
            Assert.Equal(9, page.Groups.Count());
            Assert.All(page.Groups, group => Assert.True(group.IsReadOnly));

            // In the order of the page's groups: locale, import, print, export paths, export
            // types, export names, then the displayed app, print and export data.
            var permissions = new[]
            {
                Permission.SetDefaultLocale, Permission.SetDefaultImportUtcOffset, Permission.SetDefaultPrintOptions,
                Permission.SetDefaultExportPath, Permission.SetDefaultExportTypes, Permission.SetDefaultExportPrefix,
                Permission.SetDefaultDisplayedAppData, Permission.SetDefaultDisplayedPrintData, Permission.SetDefaultDisplayedExportData,
            };
            foreach (var permission in permissions)
            {
                service.Permissions.Clear();
                service.Permissions.Add(permission);
                ActiveSettings.Instance.SetCurrentUser(3);
                Assert.Equal(new[] { permission }, permissions.Where((p, i) => !page.Groups.ElementAt(i).IsReadOnly).ToArray());
            }
        }

        /// <summary>
        /// The shell's pages need PresentationFramework, which Mono lacks, so its constructor can't
        /// run here: the shell's own BuildMenu runs over About pages standing in for every page.
        /// </summary>
        static IEnumerable<MenuCategory> BuildMenu()
        {
            var shell = (SelvaRaViewModel)FormatterServices.GetUninitializedObject(typeof(SelvaRaViewModel));
            typeof(Notifier).GetConstructor(new System.Type[0]).Invoke(shell, null);
            var pages = System.Enum.GetValues(typeof(PageType)).Cast<PageType>().ToDictionary(p => p, p => (PageContent)new AboutVM());
            typeof(SelvaRaViewModel).GetField("_pages", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(shell, pages);
            typeof(SelvaRaViewModel).GetMethod("BuildMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shell, null);
            return shell.MenuItems;
        }

        [Fact]
        public void ImportAndOpenArchiveNeedTheirPermissions()
        {
            bool[] ActionsEnabled(IEnumerable<MenuCategory> menu) =>
                new[] { "Import", "OpenArchive" }.Select(tag => menu.Single(p => p.Tag == tag).IsEnabled).ToArray();

            SignInUnderDataGuard();
            Assert.Equal(new[] { false, false }, ActionsEnabled(BuildMenu()));

            SignInUnderDataGuard(Permission.ImportDataFile, Permission.LoadArchiveFile);
            Assert.Equal(new[] { true, true }, ActionsEnabled(BuildMenu()));
        }
    }
}
