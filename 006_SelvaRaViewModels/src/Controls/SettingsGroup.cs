/*
 * Base for a panel of related settings that exposes reset, undo and save as bindable commands.
 * Derived classes supply the change and default queries and the actions. The commands are created
 * on first access, and their can-execute rules combine those queries with IsReadOnly and the
 * validation state. After edits, derived classes call SignalCanExecuteChanges so bindings and
 * command states refresh. User and role changes from the event bus re-raise IsReadOnly, and
 * Dispose removes those subscriptions.
 */
using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.ViewModels.Controls;
using System;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Controls
{
    public abstract class SettingsGroup : ValidatedNotifier, IDisposable
    {
        #region Queries

        public abstract bool MatchesDefaults { get; }
        public abstract bool HasChanges { get; }

        #endregion

        #region Commands
        protected abstract void ResetToDefaults();
        protected abstract void UndoChanges();
        protected abstract bool SaveChanges();

        #endregion

        public abstract void BindData();

        public SettingsGroup(string header)
        {
            Header = header;
            // Assigns the base backing value; a derived override of the getter replaces it.
            IsReadOnly = false;

            EventBus.CurrentUserChanged += HandleCurrentUserChanged;
            // Role updates use the same handler as user changes, since both can change IsReadOnly.
            EventBus.UserRoleUpdated += HandleCurrentUserChanged;
        }

        #region Properties

        public virtual string Header { get; }
        public virtual bool IsReadOnly { get; }

        #endregion

        #region Property Commands

        public ICommand ResetToDefaultsCommand
        {
            get
            {
                // Created once and stored through the notifier, so later gets return the same
                // command instance.
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    // Reset is enabled only when the group is editable, defaults exist and the
                    // current values differ from them.
                    command = new RelayCommand(
                        p => { ResetToDefaults(); },
                        p => { return !IsReadOnly && HasDefaults && !MatchesDefaults; }
                    );
                    SetNotifyProperty(command);
                }
                return command;
            }
        }

        public ICommand UndoChangesCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(
                        p => { UndoChanges(); },
                        p => { return !IsReadOnly && HasChanges; }
                    );
                    SetNotifyProperty(command);
                }
                return command;
            }
        }

        public ICommand SaveChangesCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    // Save also requires no validation errors and CanSave, which derived classes
                    // can tighten.
                    command = new RelayCommand(
                        p => { SaveChanges(); },
                        p => { return !IsReadOnly && !HasErrors && HasChanges && CanSave(); }
                    );
                    SetNotifyProperty(command);
                }
                return command;
            }
        }

        #endregion

        #region Property Modifiers

        public virtual bool HasDefaults
        {
            get { return true; }
        }

        /// <summary>
        /// Validation errors are hidden while the group is read-only, so a read-only group reports
        /// none and IsReadOnly alone blocks saving.
        /// </summary>
        public override bool HasErrors =>
            base.HasErrors && !IsReadOnly;

        protected virtual bool CanSave() =>
            !IsReadOnly;

        #endregion

        #region Functions

        /// <summary>
        /// Derived classes call this after values change. It raises notifications for the two
        /// queries and requeries all three commands so their enabled state updates.
        /// </summary>
        protected virtual void SignalCanExecuteChanges()
        {
            OnPropertyChanged("HasChanges");
            OnPropertyChanged("MatchesDefaults");

            RelayCommand<object>.RequeryCanExecute(ResetToDefaultsCommand);
            RelayCommand<object>.RequeryCanExecute(UndoChangesCommand);
            RelayCommand<object>.RequeryCanExecute(SaveChangesCommand);
        }

        protected virtual void CurrentUserChanged()
        {
            // Lets bindings re-read IsReadOnly, whose override may depend on the current user; an
            // override that skips base loses this notification.
            OnPropertyChanged(nameof(IsReadOnly));
        }

        #endregion

        #region Event Handlers

        private void HandleCurrentUserChanged(object sender, EventArgs e)
        {
            CurrentUserChanged();
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only unsubscribes from the bus; a call with disposing false does nothing.
            if (disposing)
            {
                EventBus.CurrentUserChanged -= HandleCurrentUserChanged;
                EventBus.UserRoleUpdated -= HandleCurrentUserChanged;
            }
        }

        #endregion
    }
}
