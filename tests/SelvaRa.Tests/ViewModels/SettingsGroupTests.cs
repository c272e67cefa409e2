using System;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows.Threading;
using SelvaRa.Library;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.ViewModels.Pages.Configuration.Export;
using SelvaRa.ViewModels.Pages.Management;
using Xunit;

namespace SelvaRa.Tests.ViewModels
{
    /// <summary>
    /// ActiveSettings is process-wide, so these run in the serial collection.
    /// </summary>
    [Collection("LanguageManagerTests")]
    public class SettingsGroupTests
    {
        [Fact]
        public void UndoRestoresTheSavedValuesAndSaveStoresTheEditsInTheGroupsSource()
        {
            var service = new SettingsService();
            service.Settings[AppSettingsSource.LocalPc].ExportPrefixes.SampleResults = "Stored";
            ActiveSettings.Initialize(service, new SecureString());

            var group = new ExportNamesVM(service, AppSettingsSource.LocalPc);
            Assert.Equal("Stored", group.SampleResults);
            Assert.False(group.HasChanges);

            group.SampleResults = "Edited";
            Assert.True(group.HasChanges);
            group.UndoChangesCommand.Execute(null);
            Assert.Equal("Stored", group.SampleResults);
            Assert.False(group.HasChanges);

            group.SampleResults = "  Saved ";
            group.SaveChangesCommand.Execute(null);
            Assert.Equal(AppSettingsSource.LocalPc, service.Saved.Single());
            Assert.Equal("Saved", service.Settings[AppSettingsSource.LocalPc].ExportPrefixes.SampleResults);
            Assert.False(group.HasChanges);

            group.ResetToDefaultsCommand.Execute(null);
            Assert.True(group.MatchesDefaults);
            Assert.True(group.HasChanges);
        }

        [Fact]
        public void OnTheDefaultConfigurationAutoImportsTicksEverySixTypesWithNoUnsavedChanges()
        {
            // No database serves this machine, so the page loads the default configuration, as
            // it does when no configuration row is stored.
            ActiveSettings.Initialize(new SettingsService(), new SecureString());
            var group = new AutoImportsSettings();
            Assert.Equal(6, group.DataTypes.Count(t => t.IsSelected));
            Assert.False(group.HasChanges);
        }

        [Fact]
        public void ACommandSignalledFromAnotherThreadRaisesCanExecuteChangedOnItsOwnDispatcher()
        {
            RelayCommand command = null;
            int raisedOn = 0;
            var made = new ManualResetEventSlim();
            var owner = new Thread(() =>
            {
                command = new RelayCommand(_ => { });
                // CanExecuteChanged's add also joins WPF's CommandManager, which Mono lacks: the handler goes in its field.
                EventHandler raised = (s, e) => { raisedOn = Thread.CurrentThread.ManagedThreadId; Dispatcher.CurrentDispatcher.InvokeShutdown(); };
                typeof(RelayCommand<object>).GetField("_canExecuteChanged", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, raised);
                made.Set();
                Dispatcher.Run();
            }) { IsBackground = true };
            owner.Start();
            made.Wait();
            command.SignalCanExecuteChanged();
            Assert.True(owner.Join(5000));
            Assert.Equal(owner.ManagedThreadId, raisedOn);
        }
    }
}
