/*
 * Base view model for the setup wizards. It subscribes to the installer state machine's
 * StateChanged event, builds the window title from the bundle name and version, and exposes the
 * current page plus Next, Back, Cancel and Reboot Later commands. Next and Back route to abstract
 * methods, so each derived wizard decides the page flow, while Cancel and Reboot Later defer to
 * the state machine by default.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SelvaRaSetupUI.StateMachine;
namespace SelvaRaSetupUI.View.ViewModels
{
    public abstract class Wizard : Notifier
    {
        //--------------------------------------------------------------------------------------------------------------------
        // Fields

        protected readonly InstallerStateMachine _stateMachine;
        protected readonly InstallData _installData;


        //--------------------------------------------------------------------------------------------------------------------
        // Abstract Methods

        protected abstract bool CanNext();
        protected abstract void GoNext();
        protected abstract bool CanBack();
        protected abstract void GoBack();
        protected abstract void HandleStateChanged(object sender, StateChangedEventArgs e);


        //--------------------------------------------------------------------------------------------------------------------
        // Constructors

        public Wizard(InstallerStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
            // Each derived wizard's HandleStateChanged receives every state change from here on.
            _stateMachine.StateChanged += HandleStateChanged;
            _installData = _stateMachine.InstallData;
            Version version = new Version(_installData.BootstrapperData.WixBundleVersion);
            string versionString = string.Format("{0:00}.{1:00}.{2:000}", version.Major, version.Minor, version.Build);
            Title = string.Format(HvInstallerResources.ApplicationSetup, _installData.BootstrapperData.WixBundleName) + " (v" + versionString + ")";
        }


        //--------------------------------------------------------------------------------------------------------------------
        // Properties

        public LaunchAction Action
        {
            get { return _installData.LaunchAction; }
        }
        public string Title
        {
            get { return GetNotifyProperty<string>(); }
            protected set { SetNotifyProperty(value); }
        }
        public string Instructions
        {
            get { return GetNotifyProperty<string>(); }
            protected set { SetNotifyProperty(value); }
        }
        public bool ShowHeader
        {
            get { return GetNotifyProperty<bool>(); }
            protected set { SetNotifyProperty(value); }
        }
        public WizardPage CurrentPage
        {
            get { return GetNotifyProperty<WizardPage>(); }
            protected set { SetNotifyProperty(value); }
        }


        //--------------------------------------------------------------------------------------------------------------------
        // Commands

        public ICommand NextCommand
        {
            get
            {
                // Created on first read and stored through SetNotifyProperty with NotifyType.None,
                // so later reads return the same instance; the other commands below follow the
                // same pattern.
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => this.GoNext(),
                        p => this.CanNext());

                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand BackCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => this.GoBack(),
                        p => this.CanBack());

                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => this.Cancel(),
                        p => this.CanCancel());

                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }

        public ICommand RebootLaterCommand
        {
            get
            {
                ICommand command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p =>
                        {
                            // The flag is set before GoNext, so the derived wizard's next step
                            // already sees that the user deferred the restart.
                            _stateMachine.InstallData.IsRestartBlockedByUser = true;
                            this.GoNext();
                        },
                        p => this.CanRebootLater());

                    SetNotifyProperty(command, NotifyType.None);
                }
                return command;
            }
        }


        //--------------------------------------------------------------------------------------------------------------------

        protected virtual bool CanCancel() => _stateMachine.CanCancel();

        protected virtual void Cancel()
        {
            // Checked again because Execute can be called without a preceding CanExecute check.
            if (this.CanCancel())
            {
                _stateMachine.Cancel();
            }
        }

        /// <summary>
        /// Reboot Later is offered only when the state machine can exit and the user is to be asked
        /// about restarting.
        /// </summary>
        protected virtual bool CanRebootLater() => _stateMachine.CanExit() && _stateMachine.InstallData.ShouldAskUserForRestart;


        //--------------------------------------------------------------------------------------------------------------------
    }
}
