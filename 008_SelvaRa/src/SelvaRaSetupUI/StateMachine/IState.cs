/*
 * One installer state, entered and exited by its driver, which raises StateComplete when done.
 */
using System;

using SelvaRaSetupUI.Common;

namespace SelvaRaSetupUI.StateMachine
{
    public interface IState
    {
        event EventHandler StateComplete;

        InstallMilestone Milestone { get; }

        void OnEnter();

        void OnExit();
    }
}
