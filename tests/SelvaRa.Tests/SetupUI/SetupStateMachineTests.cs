using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SelvaRaSetupUI;
using SelvaRaSetupUI.Bootstrapper;
using SelvaRaSetupUI.Common;
using SelvaRaSetupUI.StateMachine;
using Xunit;

namespace SelvaRa.Tests.SetupUI
{
    /// <summary>
    /// Drives the setup's state machine as CustomBootstrapper.Run joins it, with BurnEngineStandIn
    /// in place of Burn and the test doing what the wizard's buttons do.
    /// </summary>
    public class SetupStateMachineTests : IDisposable
    {
        private const string Manifest =
            "<BootstrapperApplicationData xmlns=\"http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData\">" +
            "<WixBundleProperties Id=\"{6B1F3C0E-0000-4000-8000-000000000001}\" DisplayName=\"SelvaRa Elite\" UpgradeCode=\"{6B1F3C0E-0000-4000-8000-000000000002}\" />" +
            "<WixBalCondition Condition=\"VersionNT &gt;= v6.1\" Message=\"Windows 7 or newer is required.\" />" +
            "<WixBalCondition Condition=\"\" Message=\"dropped\" />" +
            "<WixPackageProperties Package=\"SqlServer2019Express\" DisplayName=\"SQL Server 2019 Express\" Permanent=\"yes\" InstalledSize=\"1024\" />" +
            "<WixPackageProperties Package=\"SelvaRaInstaller\" DisplayName=\"SelvaRa Elite\" Vital=\"YES\" DownloadSize=\"10\" InstalledSize=\"2048\" />" +
            "<WixPackageFeatureInfo Id=\"MainFeature\" PackageId=\"SelvaRaInstaller\" DisplayName=\"Application\" />" +
            "<WixPackageFeatureInfo Id=\"Orphan\" PackageId=\"NotInBundle\" />" +
            "<PackageGroupItem ParentId=\"Database\" PackageId=\"SqlServer2019Express\" DisplayName=\"Database\" />" +
            "</BootstrapperApplicationData>";

        private readonly string _manifestPath = Path.Combine(Path.GetTempPath(), "BootstrapperApplicationData-" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly List<InstallMilestone?> _milestones = new List<InstallMilestone?>();

        public SetupStateMachineTests()
        {
            File.WriteAllText(_manifestPath, Manifest);
        }

        public void Dispose()
        {
            File.Delete(_manifestPath);
        }

        private InstallerStateMachine Start(BurnEngineStandIn burn)
        {
            CustomBootstrapper application = burn.CreateApplication<CustomBootstrapper>(LaunchAction.Install, Display.Full);
            var installData = new InstallData(application.Command, new BootstrapperData(application.Engine), BundleManifest.Load(application.Engine, _manifestPath));
            var machine = new InstallerStateMachine(new InstallEngine(application, installData));
            machine.StateChanged += (sender, e) => { lock (_milestones) _milestones.Add(e.NewState?.Milestone); };
            machine.StartEngine();
            return machine;
        }

        private static void WaitFor(InstallerStateMachine machine, InstallMilestone milestone)
        {
            Assert.True(SpinWait.SpinUntil(() => machine.CurrentState?.Milestone == milestone, 10000), "state " + milestone + " not reached");
        }

        private void AssertMilestones(params InstallMilestone?[] expected)
        {
            lock (_milestones) Assert.Equal(expected, _milestones);
        }

        [Fact]
        public void InstallGoesThroughEveryStateAndQuitsWithSuccess()
        {
            var burn = new BurnEngineStandIn("SqlServer2019Express", "SelvaRaInstaller");
            InstallerStateMachine machine = Start(burn);
            WaitFor(machine, InstallMilestone.FeatureSelect);

            // The wizard's choice reaches the plan; the package it left alone keeps the engine's.
            machine.InstallData.Bundle.Packages.First(p => p.ID == "SqlServer2019Express").Action = RequestState.Absent;
            machine.ApplyFeatures();
            WaitFor(machine, InstallMilestone.Complete);

            AssertMilestones(InstallMilestone.Detect, InstallMilestone.FeatureSelect, InstallMilestone.Plan, InstallMilestone.Apply, InstallMilestone.Complete);
            Assert.Equal(RequestState.Absent, burn.PlannedStates["SqlServer2019Express"]);
            Assert.Equal(RequestState.Present, burn.PlannedStates["SelvaRaInstaller"]);
            Assert.True(machine.InstallData.Bundle.Packages.All(p => p.IsActionSuccess));
            Assert.Equal(EngineExitCode.Success, machine.InstallData.Result);

            machine.Exit();
            Assert.True(burn.Quitted.Wait(10000));
            Assert.Equal(0, burn.ExitCode);
        }

        [Fact]
        public void CancelBeforeApplyGoesToComplete()
        {
            var burn = new BurnEngineStandIn("SelvaRaInstaller");
            InstallerStateMachine machine = Start(burn);
            WaitFor(machine, InstallMilestone.FeatureSelect);

            machine.Cancel();
            WaitFor(machine, InstallMilestone.Complete);

            AssertMilestones(InstallMilestone.Detect, InstallMilestone.FeatureSelect, InstallMilestone.Complete);
            Assert.True(machine.InstallData.IsCanceled);
            Assert.False(machine.CanCancel());
            Assert.False(burn.ApplyCalled);
        }

        [Fact]
        public void ApplyErrorReachesErrorCodeAndEndsInFailure()
        {
            var burn = new BurnEngineStandIn("SelvaRaInstaller") { ApplyErrorCode = 1603 };
            InstallerStateMachine machine = Start(burn);
            WaitFor(machine, InstallMilestone.FeatureSelect);

            machine.ApplyFeatures();
            WaitFor(machine, InstallMilestone.Complete);

            Assert.Equal(1603, machine.InstallData.ErrorCode);
            Assert.Equal("Fatal error during installation.", machine.InstallData.ErrorMessage);
            Assert.Equal(EngineExitCode.Failure, machine.InstallData.Result);
            machine.Exit();
            Assert.True(burn.Quitted.Wait(10000));
            Assert.Equal((int)EngineExitCode.Failure, burn.ExitCode);
        }

        [Fact]
        public void InstallOverNewerVersionStopsAfterDetect()
        {
            var burn = new BurnEngineStandIn("SelvaRaInstaller") { RelatedBundleOperation = RelatedOperation.Downgrade };
            InstallerStateMachine machine = Start(burn);
            WaitFor(machine, InstallMilestone.Complete);

            AssertMilestones(InstallMilestone.Detect, InstallMilestone.Complete);
            Assert.True(machine.InstallData.IsDowngrade);
            Assert.Equal(unchecked((int)0x80070666), machine.InstallData.ErrorCode);
            Assert.Equal(EngineExitCode.Failure, machine.InstallData.Result);
        }

        [Fact]
        public void FailedBundleConditionStopsAfterDetectWithItsMessage()
        {
            var burn = new BurnEngineStandIn("SelvaRaInstaller");
            burn.Conditions["VersionNT >= v6.1"] = false;
            InstallerStateMachine machine = Start(burn);
            WaitFor(machine, InstallMilestone.Complete);

            AssertMilestones(InstallMilestone.Detect, InstallMilestone.Complete);
            Assert.Equal("Windows 7 or newer is required.", machine.InstallData.ErrorMessage);
            Assert.False(burn.ApplyCalled);
        }

        [Fact]
        public void BundleIsReadFromTheManifest()
        {
            Bundle bundle = BundleManifest.Load(null, _manifestPath);

            Assert.Equal("{6B1F3C0E-0000-4000-8000-000000000001}", bundle.ID);
            Assert.Equal("SelvaRa Elite", bundle.DisplayName);
            Assert.Equal("Windows 7 or newer is required.", Assert.Single(bundle.Conditions).Message);
            Assert.Equal(new[] { "SqlServer2019Express", "SelvaRaInstaller" }, bundle.Packages.Select(p => p.ID));
            BundlePackage database = bundle.Packages.First();
            BundlePackage application = bundle.Packages.Last();
            Assert.True(database.IsPermanent);
            Assert.False(application.IsPermanent);
            Assert.True(application.IsVital);
            Assert.Equal(10UL, application.DownloadSize);
            Assert.Equal(2048UL, application.InstallSize);
            Assert.Empty(database.Features);
            PackageFeature feature = Assert.Single(application.Features);
            Assert.Equal("MainFeature", feature.ID);
            Assert.Same(application, feature.Package);
            PackageGroupItem group = Assert.Single(bundle.PackageGroupItems);
            Assert.Equal("Database", group.ParentID);
            Assert.Equal("SqlServer2019Express", group.PackageID);
        }
    }
}
