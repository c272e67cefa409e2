/*
 * Wraps three delegates as an undoable action that never merges with a following action. Execute,
 * Undo and Redo each invoke their own delegate, and a null delegate makes that step do nothing.
 */
using System;

namespace SelvaRa.Library.Undo
{
    public class UndoableMethodAction : IUndoableAction
    {
        public UndoableMethodAction(Action execute, Action undo, Action redo) {
            ExecuteAction = execute;
            UndoAction = undo;
            RedoAction = redo;
        }

        private Action ExecuteAction { get; }
        private Action UndoAction { get; }
        private Action RedoAction { get; }
        public bool IsMergingAllowed => false;

        public void Execute() {
            ExecuteAction?.Invoke();
        }

        public void Undo() {
            UndoAction?.Invoke();
        }

        public void Redo() {
            RedoAction?.Invoke();
        }

        public bool Merge(IUndoableAction nextAction) {
            return false;
        }
    }
}
