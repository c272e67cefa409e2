using System;
using SelvaRaSetupUI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.StateMachine.States
{
    /// <summary>
    /// Common part of the install states: the milestone, the engine wrapper and its data, and the
    /// completion signal the state machine listens to.
    /// </summary>
    public abstract class StateBase : IState
    {
        protected StateBase(InstallMilestone milestone, InstallEngine engine)
        {
            Milestone = milestone;
            Engine = engine;
        }

        public event EventHandler StateComplete;

        public InstallMilestone Milestone { get; }

        protected InstallEngine Engine { get; }

        protected InstallData Data => Engine.Data;

        public abstract void OnEnter();

        public virtual void OnExit()
        {
        }

        /// <summary>
        /// A failing (negative) status is kept as the error code unless an error was already
        /// recorded, so the state machine ends the run in Complete.
        /// </summary>
        protected void OnComplete(int status)
        {
            if (status < 0 && Data.ErrorCode == 0)
            {
                Data.ErrorCode = status;
            }

            StateComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The answer to the engine's progress and message callbacks: Cancel once the user has
        /// canceled, otherwise no action so the engine goes on.
        /// </summary>
        protected Result GetResult()
        {
            return Data.IsCanceled ? Result.Cancel : Result.None;
        }
    }
}
