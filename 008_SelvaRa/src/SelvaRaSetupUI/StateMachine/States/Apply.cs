/*
 * Runs the bootstrapper's apply phase and keeps an install-progress sink in step with it. OnEnter
 * subscribes to the cache, execute, progress and error events, sets package totals and labels,
 * then calls Engine.Apply. Cache events drive the acquisition label, count and percentage, and
 * execute events drive the install side and detect rollback. On ApplyComplete it records
 * Data.Result. For a non-uninstall run in which no non-permanent package succeeded with action
 * Present, it re-plans and re-applies as an uninstall before finishing with the first pass's
 * status. OnExit detaches every handler.
 */
using System;
using System.Linq;
using System.Windows;
using SelvaRaSetupUI.Bootstrapper;
using SelvaRaSetupUI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

namespace SelvaRaSetupUI.StateMachine.States
{
    public class Apply : StateBase
    {
        /// <summary>
        /// Never null after the constructor, because DummyProgress stands in when none is given, so
        /// handlers write to it without null checks.
        /// </summary>
        private IInstallProgress _progress;
        /// <summary>
        /// True for every launch action except Uninstall. It picks the Installing or Removing label
        /// in HandleExecutePackageBegin.
        /// </summary>
        private bool _isInstalling;
        /// <summary>
        /// Set once any package begins with ShouldExecute false and never cleared in this state. It
        /// makes install progress only fall, and it forces Failure at ApplyComplete.
        /// </summary>
        private bool _isRollingBack;
        /// <summary>
        /// Keeps the first ApplyComplete status through the cleanup pass, so OnComplete reports it
        /// rather than the cleanup pass's status.
        /// </summary>
        private int _finalApplyStatus;

        public Apply(InstallEngine engine, IInstallProgress progress) : base(InstallMilestone.Apply, engine)
        {
            _progress = progress ?? new DummyProgress();

            _progress.AcquisitionProgress = 0;
            _progress.InstallProgress = 0;

            // Logs each package's State, Action and InstallCondition as they stand when the state
            // is built.
            foreach (var package in Data.Bundle.Packages)
            {
                Engine.LogDebug($"DEBUG: {package.DisplayName} - State: {package.State} Action: {package.Action} InstallCondition: {package.InstallCondition}");
            }
        }

        public override void OnEnter()
        {
            Engine.LogDebug("Apply State Entered");

            // Handlers are attached before Engine.Apply below, so events raised as soon as apply
            // starts reach them.
            Engine.Bootstrapper.ApplyPhaseCount += CaptureApplyPhaseCount;
            Engine.Bootstrapper.CacheBegin += HandleCacheBegin;
            Engine.Bootstrapper.CachePackageBegin += HandleCachePackageBegin;
            Engine.Bootstrapper.CacheAcquireBegin += HandleCacheAcquireBegin;
            Engine.Bootstrapper.CacheAcquireComplete += HandleCacheAcquireComplete;
            Engine.Bootstrapper.CacheVerifyBegin += HandleCacheVerifyBegin;
            Engine.Bootstrapper.CacheVerifyComplete += HandleCacheVerifyComplete;
            Engine.Bootstrapper.CachePackageComplete += HandleCachePackageComplete;
            Engine.Bootstrapper.CacheComplete += HandleCacheComplete;
            Engine.Bootstrapper.Error += Bootstrapper_Error;
            Engine.Bootstrapper.ExecutePackageBegin += HandleExecutePackageBegin;
            Engine.Bootstrapper.ExecutePackageComplete += HandleExecutePackageComplete;
            Engine.Bootstrapper.ExecuteFilesInUse += HandleExecuteFilesInUse;
            Engine.Bootstrapper.ExecuteComplete += HandleExecuteComplete;
            Engine.Bootstrapper.CacheAcquireProgress += HandleCacheAcquireProgressUpdate;
            Engine.Bootstrapper.ExecuteProgress += HandleExecuteProgressUpdate;
            Engine.Bootstrapper.Progress += HandleProgressUpdate;
            Engine.Bootstrapper.ExecuteMsiMessage += HandleExecuteMsiMessageReceived;
            Engine.Bootstrapper.ApplyComplete += HandleApplyComplete;


            var acquirePackageCount = 0;
            var installPackageCount = 0;
            // Any action other than Uninstall, such as Install, Repair or Modify, is treated as
            // installing.
            _isInstalling = Engine.Data.LaunchAction != LaunchAction.Uninstall;
            if (_isInstalling)
            {
                // Only packages flagged for caching or install are counted. The acquire total
                // stays 0 on uninstall.
                acquirePackageCount = Data.Bundle.Packages.Where(p => p.IsScheduleForCache).Count();
                installPackageCount = Data.Bundle.Packages.Where(p => p.IsScheduleForInstall).Count();

                _progress.AcquisitionLabel = HvInstallerResources.Acquiring;
                _progress.InstallLabel = HvInstallerResources.Installing;
            }
            else
            {
                // Counts packages that are Present, not permanent and requested Absent or
                // ForceAbsent. For example, three Present packages, one permanent and two Absent,
                // give a total of 2.
                installPackageCount = Data.Bundle.Packages.Where(p => p.State == PackageState.Present && !p.IsPermanent && (p.Action == RequestState.Absent || p.Action == RequestState.ForceAbsent)).Count();
                _progress.AcquisitionLabel = HvInstallerResources.Preparing;
                _progress.InstallLabel = HvInstallerResources.Removing;
            }

            _progress.TotalPackagesToAcquire = acquirePackageCount;
            _progress.TotalPackagesToInstall = installPackageCount;
            // Apply is started last, after totals and labels are set, so the first progress events
            // find them in place.
            Engine.Apply();
        }

        /// <summary>
        /// Joins the error's extra data into the log line. Proxy or server authentication errors
        /// are answered with Retry and not stored. Any other error overwrites Data.ErrorCode and
        /// ErrorMessage, so the last one wins, and Complete.Exit later reports that ErrorCode.
        /// </summary>
        private void Bootstrapper_Error(object sender, ErrorEventArgs e)
        {
            var data = string.Join(", ", e.Data.ToArray());
            Engine.LogError(e.PackageId, e.ErrorType, e.ErrorCode, e.ErrorMessage + " - [" + data + "]");
            if (e.ErrorType == ErrorType.HttpProxyAuthentication || e.ErrorType == ErrorType.HttpServerAuthentication)
            {
                e.Result = Result.Retry;
                return;
            }

            Data.ErrorCode = e.ErrorCode;
            Data.ErrorMessage = e.ErrorMessage;
        }

        public override void OnExit()
        {
            Engine.LogDebug("Apply State Exited");
            RemoveEventHandlers();
        }

        /// <summary>
        /// Also detaches the two cleanup-pass handlers, so OnExit after RemoveFromARP clears those
        /// too.
        /// </summary>
        private void RemoveEventHandlers()
        {
            Engine.Bootstrapper.ApplyPhaseCount -= CaptureApplyPhaseCount;
            Engine.Bootstrapper.CacheBegin -= HandleCacheBegin;
            Engine.Bootstrapper.CachePackageBegin -= HandleCachePackageBegin;
            Engine.Bootstrapper.CacheAcquireBegin -= HandleCacheAcquireBegin;
            Engine.Bootstrapper.CacheAcquireComplete -= HandleCacheAcquireComplete;
            Engine.Bootstrapper.CacheVerifyBegin -= HandleCacheVerifyBegin;
            Engine.Bootstrapper.CacheVerifyComplete -= HandleCacheVerifyComplete;
            Engine.Bootstrapper.CachePackageComplete -= HandleCachePackageComplete;
            Engine.Bootstrapper.CacheComplete -= HandleCacheComplete;
            Engine.Bootstrapper.Error -= Bootstrapper_Error;
            Engine.Bootstrapper.ExecutePackageBegin -= HandleExecutePackageBegin;
            Engine.Bootstrapper.ExecutePackageComplete -= HandleExecutePackageComplete;
            Engine.Bootstrapper.ExecuteFilesInUse -= HandleExecuteFilesInUse;
            Engine.Bootstrapper.ExecuteComplete -= HandleExecuteComplete;
            Engine.Bootstrapper.Progress -= HandleProgressUpdate;
            Engine.Bootstrapper.ExecuteProgress -= HandleExecuteProgressUpdate;
            Engine.Bootstrapper.ExecuteMsiMessage -= HandleExecuteMsiMessageReceived;
            Engine.Bootstrapper.ApplyComplete -= HandleApplyComplete;
            Engine.Bootstrapper.PlanComplete -= HandleCleanupPlanComplete;
            Engine.Bootstrapper.ApplyComplete -= HandleCleanupApplyComplete;
        }

        /// <summary>
        /// The acquisition bar shows only for more than one phase and not on uninstall. For
        /// example, PhaseCount 2 on Install shows it, while PhaseCount 1 hides it.
        /// </summary>
        private void CaptureApplyPhaseCount(object sender, ApplyPhaseCountArgs e)
        {
            Data.PhaseCount = e.PhaseCount;
            _progress.ShowAcquisitionProgress = Data.PhaseCount > 1 && Engine.Data.LaunchAction != LaunchAction.Uninstall;
        }

        private void HandleCacheBegin(object sender, CacheBeginEventArgs e)
        {
            _progress.AcquisitionProgress = 0;
        }

        private void HandleCachePackageBegin(object sender, CachePackageBeginEventArgs e)
        {
            Engine.LogDebug($"CachePackageBegin-P'{e.PackageId}':payloads {e.CachePayloads}:size {e.PackageCacheSize}");
            // Matched by exact, case-sensitive ID. An unknown ID leaves the name null, but the
            // package number still goes up.
            var package = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId);
            _progress.AcquiringPackageName = package?.DisplayName;
            _progress.AcquiringPackageNumber++;
        }

        private void HandleCacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
        {
            Engine.LogDebug($"CacheAcquireBegin-{e.PackageOrContainerId}:payload {e.PayloadId}:op {e.Operation}:source {e.Source}");
            _progress.AcquisitionLabel = HvInstallerResources.Acquiring;
        }

        private void HandleCacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
        {
            Engine.LogDebug($"CacheAcquireComplete-{e.PackageOrContainerId}:payload {e.PayloadId}");
        }

        private void HandleCacheVerifyBegin(object sender, CacheVerifyBeginEventArgs e)
        {
            Engine.LogDebug($"CacheVerifyBegin-P'{e.PackageId}':payload {e.PayloadId}");
            _progress.AcquisitionLabel = HvInstallerResources.Verifying;
        }

        private void HandleCacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e)
        {
            Engine.LogDebug($"CacheVerifyComplete-P'{e.PackageId}':payload {e.PayloadId}");
        }

        /// <summary>
        /// The name is cleared and the package is marked IsAcquired whatever e.Status or e.Result
        /// says.
        /// </summary>
        private void HandleCachePackageComplete(object sender, CachePackageCompleteEventArgs e)
        {
            Engine.LogDebug($"CachePackageComplete-P'{e.PackageId}':status {e.Status}:result {e.Result}");
            _progress.AcquiringPackageName = null;
            var package = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId);
            if (package != null)
            {
                package.IsAcquired = true;
            }
        }

        private void HandleCacheComplete(object sender, CacheCompleteEventArgs e)
        {
            Engine.LogDebug($"CacheComplete-status {e.Status}");
            // A negative status means failure, so only success sets the label to complete and the
            // bar to 100.
            if (e.Status >= 0)
            {
                _progress.AcquisitionLabel = HvInstallerResources.AcquisitionComplete;
                _progress.AcquisitionProgress = 100;
            }
        }

        private void HandleExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            // Unlike the cache handlers, this lookup ignores case.
            var package = Data.Bundle.Packages.FirstOrDefault(p => p.ID.Equals(e.PackageId, StringComparison.OrdinalIgnoreCase));
            if (package != null)
            {
                _progress.InstallLabel = _isInstalling ? HvInstallerResources.Installing : HvInstallerResources.Removing;
                _progress.InstallPackageName = package?.DisplayName;
            }
            else
            {
                // IDs not in the bundle are looked up among related MSI packages and related
                // bundles. The label becomes RemovingPreviousInstall in either case, and a miss is
                // only logged.
                var relatedMsiPackage = Data.RelatedMsiPackages.FirstOrDefault(p => p.PackageId.Equals(e.PackageId, StringComparison.OrdinalIgnoreCase));
                var relatedBundle = Data.RelatedBundles.FirstOrDefault(p => p.ProductCode.Equals (e.PackageId, StringComparison.OrdinalIgnoreCase));
                _progress.InstallLabel = HvInstallerResources.RemovingPreviousInstall;
                if (relatedMsiPackage == null && relatedBundle == null)
                {
                    Engine.LogDebug("Unknown Package " + e.PackageId + " Began Executing");
                }
            }

            // Install counting covers bundle packages only. ShouldExecute false is taken as the
            // start of rollback.
            if (e.ShouldExecute)
            {
                if (package != null)
                {
                    _progress.InstallingPackageNumber++;
                }
            }
            else
            {
                _isRollingBack = true;
                _progress.InstallLabel = HvInstallerResources.RollingBack;
                // The count drops on every rollback begin, including unknown packages. For
                // example, after three installs the count of 3 falls to 0 as those three roll
                // back.
                _progress.InstallingPackageNumber--;
                Engine.LogError("Rollback started on package: " + (package?.DisplayName ?? "Unknown"));
            }
        }

        private void HandleExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            _progress.InstallPackageName = null;
            var package = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId);
            // IsApplied is set only on a non-negative status for a known package.
            if (e.Status >= 0 && package != null)
            {
                package.IsApplied = true;
            }

            // When a restart is reported, Data.RestartCode becomes RestartRequired either way. The
            // engine is told Continue if the package applied, else Restart.
            if (e.Restart != ApplyRestart.None)
            {
                e.Result = package != null && package.IsApplied ? Result.Continue : Result.Restart;
                Data.RestartCode = ApplyRestart.RestartRequired;
            }
        }

        /// <summary>
        /// Files-in-use is always answered with Continue, so the user sees no prompt.
        /// </summary>
        private void HandleExecuteFilesInUse(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ExecuteFilesInUseEventArgs e)
        {
            e.Result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Continue;
        }

        private void HandleExecuteComplete(object sender, ExecuteCompleteEventArgs e)
        {
            if (e.Status >= 0)
            {
                _progress.InstallProgress = 100;
            }
        }

        /// <summary>
        /// Passes GetResult's value back to the engine as the answer to each general progress
        /// callback.
        /// </summary>
        private void HandleProgressUpdate(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ProgressEventArgs e)
        {
            e.Result = GetResult();
        }

        private void HandleCacheAcquireProgressUpdate(object sender, CacheAcquireProgressEventArgs e)
        {
            // Max keeps the bar from moving back. For example, a shown 40 followed by an event of
            // 35 stays at 40.
            _progress.AcquisitionProgress = System.Math.Max(_progress.AcquisitionProgress, e.OverallPercentage);
        }

        private void HandleExecuteProgressUpdate(object sender, ExecuteProgressEventArgs e)
        {
            e.Result = GetResult();

            // During rollback the bar may only fall. For example, at 80, an event of 60 sets 60,
            // and a later 70 leaves 60.
            _progress.InstallProgress = _isRollingBack ? System.Math.Min(_progress.InstallProgress, e.OverallPercentage) : System.Math.Max(_progress.InstallProgress, e.OverallPercentage);
        }

        private void HandleExecuteMsiMessageReceived(object sender, ExecuteMsiMessageEventArgs e)
        {
            e.Result = GetResult();
        }

        /// <summary>
        /// A negative status or any rollback seen earlier ends in Failure, with no cleanup pass.
        /// </summary>
        private void HandleApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            Engine.LogDebug("Apply State Complete");
            if (e.Status < 0 || _isRollingBack)
            {
                Data.Result = SelvaRaSetupUI.Common.EngineExitCode.Failure;
                OnComplete(e.Status);
                return;
            }

            Data.Result = SelvaRaSetupUI.Common.EngineExitCode.Success;
            var isARPInstall = Data.LaunchAction != LaunchAction.Uninstall;
            // True when at least one non-permanent package succeeded with action Present.
            var isLayoutInstall = Data.Bundle.Packages.Any(p => !p.IsPermanent && p.IsActionSuccess && p.Action == RequestState.Present);

            // For example, an Install whose Present packages are all permanent or failed takes the
            // uninstall pass, while an Uninstall always goes straight to OnComplete.
            if (isARPInstall && !isLayoutInstall)
            {
                RemoveFromARP(e.Status);
            }
            else
            {
                OnComplete(e.Status);
            }
        }
        /// <summary>
        /// The order matters. Removing the handlers first keeps the second ApplyComplete out of
        /// HandleApplyComplete, which would otherwise restart this pass. LaunchAction is set to
        /// Uninstall before Plan.
        /// </summary>
        private void RemoveFromARP(int statusCode)
        {
            _finalApplyStatus = statusCode;
            RemoveEventHandlers();
            Engine.Bootstrapper.PlanComplete += HandleCleanupPlanComplete;
            Engine.Bootstrapper.ApplyComplete += HandleCleanupApplyComplete;
            Data.LaunchAction = LaunchAction.Uninstall;
            Engine.Plan();
        }

        /// <summary>
        /// Starts the cleanup apply after planning, whatever the plan status.
        /// </summary>
        private void HandleCleanupPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            Engine.Apply();
        }

        private void HandleCleanupApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // The cleanup pass's own status is ignored.
            OnComplete(_finalApplyStatus);
        }

        /// <summary>
        /// A no-op sink whose properties only store values and whose AddLogEntry does nothing.
        /// </summary>
        private class DummyProgress : IInstallProgress
        {

            #region Public Properties

            public bool ShowAcquisitionProgress { get; set; }
            public int TotalPackagesToAcquire { get; set; }
            public int AcquiringPackageNumber { get; set; }
            public double AcquisitionProgress { get; set; }
            public string AcquiringPackageName { get; set; }
            public int TotalPackagesToInstall { get; set; }
            public int InstallingPackageNumber { get; set; }
            public double InstallProgress { get; set; }
            public string InstallPackageName { get; set; }
            public string AcquisitionLabel { get; set; }
            public string InstallLabel { get; set; }

            #endregion Public Properties

            public void AddLogEntry(InstallMessage messageType, string message, int displayParameters, System.Collections.Generic.IList<string> data, string packageId)
            {
            }
        }
    }
}
