/*
 * Provides the shared behaviour for a tab that lists geography items of type T and edits one at a
 * time. Derived tabs supply Items and the hooks that create an item, delete it, load the editor
 * from it and write the editor back into it. This base class runs those hooks through the New,
 * Edit, Delete, Apply and Undo commands. SelectedItem and IsEditing together form the edit state,
 * where editing with no selected item means a new item is being created. Leaving the tab or
 * changing the selection asks before discarding pending changes.
 */
using SelvaRa.Library;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Controls;
using SelvaRa.Services.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LocalResources = SelvaRa.Localization.DsResources;
using SelvaRa.Objects.Events;
using Environment = System.Environment;
using System.Runtime.CompilerServices;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public abstract class GeographicTabContext<T>: TabContext where T: class, IEditItem
    {
        protected readonly GeographyEditStore _store;

        public GeographicTabContext(string header, GeographyEditStore store) : base(header)
        {
            _store = store;
        }

        public abstract IEnumerable<T> Items { get; }

        public T SelectedItem
        {
            get => GetNotifyProperty<T>();
            set
            {
                // When the tab is active and the user declines to discard pending edits, the
                // assignment is abandoned and the previous item stays selected.
                if (IsSelected && !ConfirmDiscardChanges())
                {
                    OnPropertyChanged(nameof(SelectedItem));    // Force property grid to reload the old object
                    return;
                }

                // Editing ends before the new item is stored, which also ends new-item mode
                // because IsNew requires IsEditing.
                IsEditing = false;
                SetNotifyProperty(value);
                LoadSelection(value);
                OnPropertyChanged(nameof(AddText));
                OnPropertyChanged(nameof(UndoText));

                RelayCommand.RequestRequeryAllCommands();
            }
        }

        public ICommand NewCommand
        {
            get
            {
                // Each command is built on first access and cached through SetNotifyProperty
                // without raising a change event.
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => New(), p => CanNew());
                    SetNotifyProperty(command, NotifyType.WithoutEvent);
                }
                return command;
            }
        }
        public ICommand EditCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Edit(), p => CanEdit());
                    SetNotifyProperty(command, NotifyType.WithoutEvent);
                }
                return command;
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Delete(), p => CanDelete());
                    SetNotifyProperty(command, NotifyType.WithoutEvent);
                }
                return command;
            }
        }
        public ICommand ApplyChangesCommand
        {
            get
            {
                var command = GetNotifyProperty<ICommand>();
                if (command == null)
                {
                    command = new RelayCommand(p => Apply(), p => CanAccept());
                    SetNotifyProperty(command, NotifyType.WithoutEvent);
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
                    command = new RelayCommand(p => Undo(), p => CanUndo());
                    SetNotifyProperty(command, NotifyType.WithoutEvent);
                }
                return command;
            }
        }

        /// <summary>
        /// An inactive tab can always be left; an active one only when there are no pending changes
        /// or the user agrees to discard them.
        /// </summary>
        public override bool CanDeselect() => !IsSelected || ConfirmDiscardChanges();

        protected override void OnIsSelectedChanged()
        {
            // On leaving the tab, a half-created item is dropped by clearing the selection, while
            // an existing item's editor fields are reloaded, discarding unapplied edits.
            if (!IsSelected)
            {
                if (IsNew)
                {
                    SelectedItem = null;
                }
                else
                {
                    LoadSelection(SelectedItem);
                    IsEditing = false;
                }
            }
        }

        protected bool ConfirmDiscardChanges()
        {
            var confirm = true;
            if (HasPendingChanges())
            {
                // There is no prompt when nothing is being created or selected; a dialog result
                // that is not true, including null, counts as keeping the changes.
                if (IsNew || SelectedItem != null)
                {
                    var args = new MessageDialogEventArgs(
                        LocalResources.Warning_ChangesNotApplied + Environment.NewLine +
                        Environment.NewLine +
                        LocalResources.Question_DiscardTheChanges,
                        caption: null,
                        messageType: DialogMessageType.Question,
                        buttons: DialogButtons.AcceptDecline)
                    {
                        AcceptText = LocalResources.btn_Discard
                    };
                    confirm = DialogEventBus.ShowMessage(this, args) == true;
                }
            }

            return confirm;
        }

        public abstract void ReloadList();

        public abstract bool HasPendingChanges();

        protected abstract T CreateNew();

        protected abstract void DeleteItem(T item);

        protected abstract void LoadSelection(T item);

        protected abstract void UpdateSelection(T item);

        protected virtual bool IsNew => IsEditing && SelectedItem == null;

        public bool IsEditing
        {
            get => GetNotifyProperty<bool>();
            protected set
            {
                // OnIsEditingChanged runs only on a real change; the button text notifications are
                // raised on every assignment.
                if (SetNotifyProperty(value))
                {
                    OnIsEditingChanged();
                }
                OnPropertyChanged(nameof(AddText));
                OnPropertyChanged(nameof(UndoText));
            }
        }

        /// <summary>
        /// Set after every delete or apply and never cleared in this class.
        /// </summary>
        public bool HasAppliedChanges { get; protected set; }

        protected virtual bool CanNew() => true;

        protected virtual bool CanEdit() => !IsEditing && SelectedItem != null;

        protected virtual bool CanDelete() => SelectedItem != null;

        /// <summary>
        /// Apply requires both pending changes and no validation errors.
        /// </summary>
        protected virtual bool CanAccept() => HasPendingChanges() && !HasErrors;

        protected virtual bool CanUndo() => IsEditing;
        

        /// <summary>
        /// Order matters: setting SelectedItem to null sets IsEditing to false, so IsEditing must
        /// be set afterwards for IsNew to become true.
        /// </summary>
        protected virtual void New()
        {
            SelectedItem = null;
            IsEditing = true;
        }

        protected virtual void Edit()
        {
            IsEditing = true;
        }

        protected virtual void Delete()
        {
            var args = new MessageDialogEventArgs(
                LocalResources.Message_ConfirmDelete,
                caption: LocalResources.Caption_ConfirmDelete,
                messageType: DialogMessageType.Question,
                buttons: DialogButtons.AcceptDecline)
            {
                AcceptText = LocalResources.btn_Delete
            };

            var ok = DialogEventBus.ShowMessage(this, args);
            if (ok != true)
            {
                return;
            }

            // The deleted item's index is taken before DeleteItem runs; when Items is not an
            // IList, the selection is left unchanged after the delete.
            var item = SelectedItem;
            var list = Items as IList<T>;
            var idx = list?.IndexOf(item) ?? 0;
            
            DeleteItem(item);
            HasAppliedChanges = true;

            // Example: deleting index 4 of five items leaves four, so Math.Min(4, 3) selects the
            // new last item at index 3.
            if (list != null)
            {
                // Can no longer select the same index, because it might have changed
                SelectedItem = Items.ElementAtOrDefault(Math.Min(idx, list.Count - 1));
            }
        }

        protected virtual void Apply()
        {
            // IsNew is read while IsEditing is still true; a new item is created here, and
            // UpdateSelection then fills it from the editor.
            var item = IsNew ? CreateNew() : SelectedItem;
            UpdateSelection(item);

            // Editing is cleared before SelectedItem is reassigned, so the setter loads the
            // applied item.
            IsEditing = false;
            SelectedItem = item;
            HasAppliedChanges = true;
        }

        private void Undo()
        {
            // Undo reloads the editor from the selected item, which is null in new-item mode.
            LoadSelection(SelectedItem);
            IsEditing = false;
        }

        public string AddText => LocalResources.btn_Apply;

        public string UndoText => LocalResources.btn_Cancel;

        protected virtual void OnIsEditingChanged() { }
    }
}
