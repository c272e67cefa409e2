/*
 * Drives an installer through a chain of states (Detect, FeatureSelect, Plan, Apply, Complete),
 * each built on the shared install engine. StartEngine enters Detect. Each state raises
 * StateComplete when it finishes, and the handler picks the next state from that state's
 * milestone, or jumps to Complete on a negative error code or a cancel. Every transition exits the
 * old state, records its milestone, raises StateChanged, then runs the new state's OnEnter on a
 * new thread. SetProgress must be called before Plan completes, because Apply is handed whatever
 * progress object is set at that moment.
 */
namespace SelvaRaSetupUI.StateMachine {
    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using Common;
    using States;
    public class InstallerStateMachine {
        private readonly InstallEngine _engine;
        private IInstallProgress _progress;
        private bool _isStarted;

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public InstallData InstallData => this._engine.Data;
        public IState CurrentState { get; private set; }
        /// <summary>
        /// Bit flags: each finished state's milestone is OR-ed in, so after Detect and
        /// FeatureSelect it holds Detect | FeatureSelect.
        /// </summary>
        public InstallMilestone CompletedMilestones { get; set; }

        public InstallerStateMachine(InstallEngine engine) {
            this._engine = engine;
        }

        /// <summary>
        /// Passing null clears the current state and starts no thread. StateChanged is raised on
        /// whichever thread called this, which need not be the UI thread.
        /// </summary>
        private void SetCurrentState(IState state) {
            try {
                var oldState = this.CurrentState;
                if (oldState != null) {
                    oldState.OnExit();
                    // Unsubscribing here, together with the sender check in StateComplete, keeps a
                    // replaced state from advancing the machine.
                    oldState.StateComplete -= this.StateComplete;
                    this.CompletedMilestones |= oldState.Milestone;
                    this._engine.LogDebug($"Old State: {oldState.Milestone}");
                }

                if (state != null) {
                    state.StateComplete += this.StateComplete;
                    this._engine.LogDebug($"New State: {state.Milestone}");
                }

                this.CurrentState = state;
                this.StateChanged?.Invoke(this, new StateChangedEventArgs(oldState, state));
                this._engine.LogDebug("StateChanged Complete");
                if (state != null) {
                    // OnEnter runs off the calling thread, so this method returns before the new
                    // state does its work.
                    new Thread(state.OnEnter)
                            .Start();
                }
            } catch (Exception e) {
                ShowError(e);
                this._engine.LogError("Exception in SetCurrentState " + e.Message);
                // Falls back to Complete unless Complete is already current, which stops the same
                // fallback from repeating.
                if (this.CurrentState as Complete == null) {
                    this.SetCurrentState(new Complete(this._engine));
                }
            }
        }

        /// <summary>
        /// Apart from SetCurrentState, so the transitions compile to code without loading
        /// PresentationFramework, which hosts without WPF (such as Mono) lack.
        /// </summary>
        private static void ShowError(Exception e) {
            MessageBox.Show(e.ToString());
        }

        private void StateComplete(object sender, EventArgs e) {
            this._engine.LogDebug($"StateComplete handler entered from {(sender as IState).Milestone}");
            // A completion from a state that is no longer current, such as one replaced by Cancel,
            // is only logged.
            if (sender == this.CurrentState) {
                var state = sender as IState;
                IState nextState = null;

                // A negative error code is checked before cancel and also marks the result as a
                // failure.
                if (this.InstallData.ErrorCode < 0) {
                    this._engine.LogError($"Install aborted: Error Code: {this.InstallData.ErrorCode}");
                    this.InstallData.Result = EngineExitCode.Failure;
                    nextState = new Complete(this._engine);
                } else if (this.InstallData.IsCanceled && state.Milestone != InstallMilestone.Complete) {
                    this._engine.LogError("Install aborted: User canceled");
                    nextState = new Complete(this._engine);
                } else {
                    try {
                        switch (state.Milestone) {
                            case InstallMilestone.None:
                                nextState = new Detect(this._engine);
                                break;
                            case InstallMilestone.Detect:
                                nextState = new FeatureSelect(this._engine);
                                break;
                            case InstallMilestone.FeatureSelect:
                                nextState = new Plan(this._engine);
                                break;
                            case InstallMilestone.Plan:
                                // Elevation happens only when Plan reports it is needed and
                                // CanElevate agrees. Apply is created either way.
                                if (this.InstallData.RequiresElevation && this.CanElevate()) {
                                    this._engine.Elevate();
                                }
                                nextState = new Apply(this._engine, this._progress);
                                break;
                            case InstallMilestone.Apply:
                                nextState = new Complete(this._engine);
                                break;
                            // These milestone combinations and Complete leave nextState null, so
                            // the machine ends with no current state. A state constructor that
                            // throws has the same result.
                            case InstallMilestone.Detect | InstallMilestone.FeatureSelect:
                            case InstallMilestone.Detect | InstallMilestone.Plan:
                            case InstallMilestone.FeatureSelect | InstallMilestone.Plan:
                            case InstallMilestone.Detect | InstallMilestone.FeatureSelect | InstallMilestone.Plan:
                            case InstallMilestone.Complete:
                                // Completed milestones
                                break;
                        }
                    } catch (Exception ex) {
                        this._engine.LogDebug($"Error creating next state from {state?.Milestone}. Error: {ex.ToString()}");
                    }
                }

                this.SetCurrentState(nextState);
                this._engine.LogDebug($"StateComplete handler exiting from {(sender as IState).Milestone}");
            } else {
                this._engine.LogDebug($"Sender is not current state. Found: {(sender as IState)?.Milestone} Expected: {this.CurrentState?.Milestone}");
            }
        }

        public bool CanStartEngine() {
            return this._engine != null;
        }

        /// <summary>
        /// StartEngine can be called only once, and it clears any recorded milestones before
        /// entering Detect.
        /// </summary>
        public void StartEngine() {
            if (this._isStarted) {
                throw new InvalidOperationException("Installer has already been started.");
            }

            this._isStarted = true;
            this.CompletedMilestones = InstallMilestone.None;
            this.SetCurrentState(new Detect(this._engine));
        }

        /// <summary>
        /// Returns true only if FeatureSelect is not yet recorded, the OS version is at least 600,
        /// and Privileged is not "0". The version comes from VersionNT64, or from VersionNT when
        /// that fails to parse. For example, an unparsable VersionNT64 with VersionNT "601" gives
        /// 601, which passes, and when neither parses the version stays 0 and the result is false.
        /// </summary>
        public bool CanElevate() {
            var flag = this.CompletedMilestones.HasFlag(InstallMilestone.FeatureSelect);
            var osVersion = 0;
            if (int.TryParse(this.InstallData.BootstrapperData.VersionNT64, out var tmp)) {
                osVersion = tmp;
            } else if (int.TryParse(this.InstallData.BootstrapperData.VersionNT, out tmp)) {
                osVersion = tmp;
            }
            var flag1 = osVersion >= 600;
            // Only the exact string "0" blocks elevation. Any other value, including null, lets it
            // through.
            var flag2 = this.InstallData.BootstrapperData.Privileged == "0";
            return !flag && flag1 && !flag2;
        }

        public string ValidateSelectedFeatures() {
            return null;
        }

        public void ApplyFeatures() {
            // ValidateSelectedFeatures returns null, so this check always passes. The current
            // state must be FeatureSelect at this point.
            if (string.IsNullOrEmpty(this.ValidateSelectedFeatures()?.Trim())) {
                (this.CurrentState as FeatureSelect).ApplyFeatures();
            }
        }

        public void RunElevatedProcess(string approvedExeId, string arguments, int timeout = 0) {
            this._engine.RunApprovedExe(approvedExeId, arguments, timeout);
        }

        public bool CanCancel() {
            return !this.InstallData.IsCanceled && this.CurrentState?.Milestone != InstallMilestone.Complete;
        }

        public void Cancel() {
            if (this.CanCancel()) {
                this.InstallData.IsCanceled = true;
                // During Apply, cancel only sets the flag, and Apply's own completion then routes
                // to Complete. Any other state is replaced at once, and its later completion is
                // ignored.
                if (this.CurrentState?.Milestone != InstallMilestone.Apply) {
                    this.SetCurrentState(new Complete(this._engine));
                }
            }
        }

        public bool CanExit() {
            return this.CurrentState?.Milestone == InstallMilestone.Complete;
        }

        public void Exit() {
            // This does nothing unless the current state is Complete.
            if (this.CanExit()) {
                (this.CurrentState as Complete)?.Exit();
            }
        }

        public void SetProgress(IInstallProgress progress) {
            // The value is read only when Apply is constructed, so a later change does not reach
            // an Apply state that already exists.
            this._progress = progress;
        }
    }
}
