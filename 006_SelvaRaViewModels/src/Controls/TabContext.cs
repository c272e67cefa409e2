/*
 * View model for one tab that keeps being selected separate from being active. Selection goes
 * through SelectTabCommand, which lets subscribers to TabSelectionRequested veto it, and setting
 * IsSelected also sets IsActive. The view's load and unload commands then keep IsActive matched to
 * whether the tab's content is loaded: loading restores it from IsSelected and unloading clears
 * it.
 */
using SelvaRa.Library;
using System;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Controls
{
    public class TabContext : ValidatedNotifier
    {
        #region Events

        /// <summary>
        /// Raised before selection; a handler sets Cancel to keep the tab unselected.
        /// </summary>
        public event EventHandler<TabSelectionEventArgs> TabSelectionRequested;

        #endregion

        #region Constructors

        public TabContext(string header)
        {
            Header = header;

            // Tabs start enabled and visible so SelectTabCommand can execute.
            IsEnabled = true;
            IsVisible = true;
        }

        #endregion

        #region Queries

        /// <summary>
        /// The default allows leaving the tab; derived tabs can override it to return false.
        /// </summary>
        public virtual bool CanDeselect()
        {
            return true;
        }

        #endregion

        #region Properties

        public string Header { get; }

        #endregion

        #region Property Commands

        public ICommand SelectTabCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p =>
                        {
                            TabSelectionEventArgs e = new TabSelectionEventArgs();
                            // Every subscriber sees the same args, so any one of them setting
                            // Cancel blocks the selection.
                            TabSelectionRequested?.Invoke(this, e);
                            
                            if (!e.Cancel)
                            {
                                IsSelected = true;
                            }
                        },
                        p => { return IsEnabled && IsVisible; }
                    );
                    SetNotifyProperty(command);
                }
                return command;
            }
        }

        public ICommand LoadedCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => 
                        {
                            // Example: a selected tab whose view was unloaded has IsActive false,
                            // and reloading the view sets it back to true.
                            IsActive = IsSelected;

                            // Re-raised so that bindings pick up the current selection after the
                            // view loads, even when the value did not change.
                            OnPropertyChanged(nameof(IsSelected));
                        }
                    );
                    SetNotifyProperty(command);
                }
                return command;
            }
        }

        public ICommand UnloadedCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p =>
                        {
                            IsActive = false;
                        }
                    );
                    SetNotifyProperty(command);
                }
                return command;
            }
        }

        public bool IsActive
        {
            get { return GetNotifyProperty<bool>(); }
            // Set only internally: by IsSelected, LoadedCommand and UnloadedCommand.
            private set { SetNotifyProperty(value, Notifier.NotifyType.OnChange); }
        }

        public bool IsSelected
        {
            get { return GetNotifyProperty<bool>(); }
            set
            {
                // The result of SetNotifyProperty gates the follow-up, so assigning the same value
                // again neither touches IsActive nor calls OnIsSelectedChanged.
                if (SetNotifyProperty(value, Notifier.NotifyType.OnChange))
                {
                    IsActive = value;

                    OnIsSelectedChanged();
                }
            }
        }

        public virtual bool IsEnabled
        {
            get { return GetNotifyProperty<bool>(); }
            protected set 
            { 
                SetNotifyProperty(value, Notifier.NotifyType.OnChange);
                // Requeried so that the select command's enabled state follows this property.
                RelayCommand<object>.RequeryCanExecute(SelectTabCommand);
            }
        }

        public virtual bool IsVisible
        {
            get { return GetNotifyProperty<bool>(); }
            protected set 
            { 
                SetNotifyProperty(value, Notifier.NotifyType.OnChange);
                // Same requery as IsEnabled, because both properties feed SelectTabCommand's
                // can-execute rule.
                RelayCommand<object>.RequeryCanExecute(SelectTabCommand);
            }
        }

        /// <summary>
        /// Hook for derived tabs, called after IsActive has been updated to match.
        /// </summary>
        protected virtual void OnIsSelectedChanged()
        { }

        #endregion

        #region Event Classes

        public class TabSelectionEventArgs : EventArgs
        {
            /// <summary>
            /// Set by a TabSelectionRequested handler to stop the selection.
            /// </summary>
            public bool Cancel { get; set; }
        }

        #endregion
    }
}
