using System.Linq;
using System.Security;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.ViewModels.Pages.Configuration;
using Xunit;

namespace SelvaRa.Tests.ViewModels
{
    /// <summary>
    /// What a DataGuard user may use on the settings page. ActiveSettings is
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
            var page = new SettingPageVM(service);
            page.BindData();
            Assert.Equal(AppSettingsSource.Default, page.SelectedSource);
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
    }
}
