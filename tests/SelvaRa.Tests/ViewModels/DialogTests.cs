using System;
using System.Linq;
using System.Security;
using System.Threading;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Pages.DataGuard;
using Xunit;

namespace SelvaRa.Tests.ViewModels
{
    [Collection("LanguageManagerTests")]
    public class DialogTests
    {
        [Fact]
        public void TheSignatureDialogRefusesAnEmptyUserIdOrPassword()
        {
            ActiveSettings.Initialize(new SettingsService(), new SecureString());
            var vm = new SignatureDialogVM(new SignatureRequest(SignatureActionType.ReviewProtocol, Permission.SignUserProtocol));

            vm.UserID = "";
            Assert.False(vm.CanAccept());
            Assert.NotEmpty(ErrorsOf.Property(vm, nameof(vm.UserID)));

            vm.UserID = "ann";
            Assert.False(vm.CanAccept());
            Assert.NotEmpty(ErrorsOf.Property(vm, nameof(vm.Password)));

            var password = new SecureString();
            password.AppendChar('x');
            vm.Password = password;
            Assert.True(vm.CanAccept());
        }

        [Fact]
        public void TheSignatureDialogWantsACommentForTheOtherReason()
        {
            ActiveSettings.Initialize(new SettingsService(), new SecureString());
            var password = new SecureString();
            password.AppendChar('x');
            var vm = new SignatureDialogVM(new SignatureRequest(SignatureActionType.ReviewProtocol, Permission.SignUserProtocol)) { UserID = "ann", Password = password };

            vm.SelectedReason = DsResources.Signature_OtherReason;
            Assert.False(vm.CanAccept());

            vm.Comment = "why";
            Assert.True(vm.CanAccept());
        }

        [Fact]
        public void TheSignatureReasonDialogRefusesAnUntypedReason()
        {
            Assert.False(new SignatureReasonDialogVM(new SignatureReasonDialogEventArgs { Title = "Reason" }).CanAccept());
        }

        [Fact]
        public void TheGraphOptionsDialogRefusesAnAnalyzerComparisonWithNoDataTypeToChart()
        {
            ActiveSettings.Initialize(new SettingsService(), new SecureString());
            var args = new GraphOptionEventArgs(new GraphUserSettings(), GraphMode.AnalyzerComparison, GraphDataType.None, new[] { new Analyzer() });
            var vm = new GraphOptionsDialogVM(args);

            Assert.Null(vm.SelectedDataType);
            Assert.False(vm.CanAccept());
        }

        [Fact]
        public void TheTimeZoneDialogKeepsOnlyAZoneOfTheSystem()
        {
            var zone = TimeZoneInfo.GetSystemTimeZones().First();
            var vm = new SelectTimeZoneDialogVM(zone);
            Assert.Equal(zone.Id, vm.SelectedTimeZoneId);

            vm.SelectedTimeZoneId = "No/Such_Zone";
            Assert.Equal(zone.Id, vm.SelectedTimeZoneId);

            Assert.Null(new SelectTimeZoneDialogVM(null).SelectedTimeZoneId);
        }

        [Fact]
        public void TheProgressDialogClosesWhenItsTaskThrows()
        {
            var caller = new object();
            var closed = false;
            EventHandler<ProgressDialogEventArgs> show = (s, e) =>
            {
                if (s == caller) closed = SpinWait.SpinUntil(() => e.ProgressTracker.LastProgressReport?.IsComplete == true, 5000);
            };
            DialogEventBus.ProgressDialogRequested += show;
            try
            {
                DialogEventBus.WaitForTaskWithProgress(caller, (progress, token) => throw new InvalidOperationException(), "Export");
            }
            finally
            {
                DialogEventBus.ProgressDialogRequested -= show;
            }

            Assert.True(closed);
        }
    }
}
