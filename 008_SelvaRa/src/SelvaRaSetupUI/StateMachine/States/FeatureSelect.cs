using SelvaRaSetupUI.Common;

namespace SelvaRaSetupUI.StateMachine.States
{
    /// <summary>
    /// Waits while the wizard collects the user's choices; the wizard ends it through
    /// InstallerStateMachine.ApplyFeatures. Unattended and resumed runs go on at once.
    /// </summary>
    public class FeatureSelect : StateBase
    {
        public FeatureSelect(InstallEngine engine)
            : base(InstallMilestone.FeatureSelect, engine)
        {
        }

        public override void OnEnter()
        {
            Engine.LogDebug("FeatureSelect State Entered");
            if (Data.IsUnattended || Data.IsResuming)
            {
                ApplyFeatures();
            }
        }

        public void ApplyFeatures()
        {
            OnComplete(0);
        }
    }
}
