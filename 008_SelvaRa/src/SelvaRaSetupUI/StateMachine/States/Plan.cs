using System.Linq;
using SelvaRaSetupUI.Bootstrapper;
using SelvaRaSetupUI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.StateMachine.States
{
    /// <summary>
    /// Plans the launch action, handing the engine the package actions and feature states the
    /// wizard chose. Packages and features the wizard left alone keep the engine's default.
    /// </summary>
    public class Plan : StateBase
    {
        public Plan(InstallEngine engine)
            : base(InstallMilestone.Plan, engine)
        {
        }

        public override void OnEnter()
        {
            Engine.LogDebug("Plan State Entered");
            Engine.Bootstrapper.PlanPackageBegin += HandlePlanPackageBegin;
            Engine.Bootstrapper.PlanMsiFeature += HandlePlanMsiFeature;
            Engine.Bootstrapper.PlanComplete += HandlePlanComplete;
            Engine.Plan();
        }

        public override void OnExit()
        {
            Engine.Bootstrapper.PlanPackageBegin -= HandlePlanPackageBegin;
            Engine.Bootstrapper.PlanMsiFeature -= HandlePlanMsiFeature;
            Engine.Bootstrapper.PlanComplete -= HandlePlanComplete;
        }

        private void HandlePlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            BundlePackage package = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId);
            if (package == null)
            {
                return;
            }

            if (package.Action == RequestState.None)
            {
                package.Action = e.State;
            }
            else
            {
                e.State = package.Action;
            }
        }

        private void HandlePlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
        {
            PackageFeature feature = Data.Bundle.Packages.FirstOrDefault(p => p.ID == e.PackageId)?.Features.FirstOrDefault(f => f.ID == e.FeatureId);
            if (feature != null && feature.DesiredState != FeatureState.Unknown)
            {
                e.State = feature.DesiredState;
            }
        }

        private void HandlePlanComplete(object sender, PlanCompleteEventArgs e)
        {
            Engine.LogDebug($"Plan State Complete: status {e.Status}");
            OnComplete(e.Status);
        }
    }
}
