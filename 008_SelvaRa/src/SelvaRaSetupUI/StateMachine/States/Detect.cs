using System.Linq;
using SelvaRaSetupUI.Bootstrapper;
using SelvaRaSetupUI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.StateMachine.States
{
    /// <summary>
    /// Runs the engine's detect phase: records related bundles and MSI packages, whether this run
    /// upgrades or downgrades, and the state of each package and feature.
    /// </summary>
    public class Detect : StateBase
    {
        /// <summary>
        /// HRESULT of ERROR_PRODUCT_VERSION: a newer version is already installed.
        /// </summary>
        private const int NewerVersionInstalled = unchecked((int)0x80070666);

        /// <summary>
        /// E_FAIL, for a bundle condition that does not hold.
        /// </summary>
        private const int ConditionFailed = unchecked((int)0x80004005);

        public Detect(InstallEngine engine)
            : base(InstallMilestone.Detect, engine)
        {
        }

        public override void OnEnter()
        {
            Engine.LogDebug("Detect State Entered");
            Engine.Bootstrapper.DetectRelatedBundle += HandleDetectRelatedBundle;
            Engine.Bootstrapper.DetectRelatedMsiPackage += HandleDetectRelatedMsiPackage;
            Engine.Bootstrapper.DetectPackageComplete += HandleDetectPackageComplete;
            Engine.Bootstrapper.DetectMsiFeature += HandleDetectMsiFeature;
            Engine.Bootstrapper.DetectComplete += HandleDetectComplete;
            Engine.Detect();
        }

        public override void OnExit()
        {
            Engine.Bootstrapper.DetectRelatedBundle -= HandleDetectRelatedBundle;
            Engine.Bootstrapper.DetectRelatedMsiPackage -= HandleDetectRelatedMsiPackage;
            Engine.Bootstrapper.DetectPackageComplete -= HandleDetectPackageComplete;
            Engine.Bootstrapper.DetectMsiFeature -= HandleDetectMsiFeature;
            Engine.Bootstrapper.DetectComplete -= HandleDetectComplete;
        }

        private void HandleDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            Engine.LogDebug($"DetectRelatedBundle-{e.ProductCode}:version {e.Version}:op {e.Operation}");
            Data.RelatedBundles.Add(new RelatedBundle(e));
            Data.Bundle.DetectedStateData = e;
            if (e.Operation == RelatedOperation.MajorUpgrade || e.Operation == RelatedOperation.MinorUpdate)
            {
                Data.IsUpgrade = true;
            }
            else if (e.Operation == RelatedOperation.Downgrade)
            {
                Data.IsDowngrade = true;
            }
        }

        private void HandleDetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            Data.RelatedMsiPackages.Add(new RelatedMsiPackage(e));
            BundlePackage package = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId);
            if (package != null)
            {
                package.DetectedStateData = e;
            }
        }

        private void HandleDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            BundlePackage package = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId);
            if (package != null)
            {
                package.State = e.State;
            }
        }

        private void HandleDetectMsiFeature(object sender, DetectMsiFeatureEventArgs e)
        {
            PackageFeature feature = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId)?.Features.FirstOrDefault(f => f.ID == e.FeatureId);
            if (feature != null)
            {
                feature.CurrentState = e.State;
            }
        }

        /// <summary>
        /// An install over a newer version, or one whose bundle conditions fail, ends here with
        /// an error, so the run goes to Complete.
        /// </summary>
        private void HandleDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            Engine.LogDebug($"Detect State Complete: status {e.Status}");
            int status = e.Status;
            if (status >= 0 && Data.LaunchAction == LaunchAction.Install)
            {
                if (Data.IsDowngrade)
                {
                    status = NewerVersionInstalled;
                }
                else
                {
                    Condition failed = Data.Bundle.Conditions.FirstOrDefault(c => !Engine.Bootstrapper.Engine.EvaluateCondition(c.Conditions));
                    if (failed != null)
                    {
                        Data.ErrorMessage = failed.Message;
                        status = ConditionFailed;
                    }
                }
            }

            OnComplete(status);
        }
    }
}
