/*
 * Event data naming the state left and the state entered, where the constructor's currentState is
 * exposed as NewState.
 */
using System;

namespace SelvaRaSetupUI.StateMachine
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(IState previousState, IState currentState)
        {
            PreviousState = previousState;
            NewState = currentState;
        }

        public IState PreviousState { get; }
        public IState NewState { get; }
    }
}
