/*
 * Keeps one override cursor per caller key and shows the cursor whose key was set most recently.
 * Set, Clear and Reset only queue a task on a private OrderedTaskScheduler. Those tasks edit the
 * key map and the recency list, then push the result to Mouse.OverrideCursor, switching to the UI
 * dispatcher when they run off it.
 */
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;

namespace SelvaRa.Library.Wpf.MouseCursors
{
    public class MouseCursorManager : ICursorManager
    {
        private Dispatcher _uiDispatcher;
        private Dictionary<object, Cursor> _cursorMap;
        /// <summary>
        /// Keys in the order of their latest Set; the last entry decides the cursor shown.
        /// </summary>
        private List<object> _cursorStack;
        private OrderedTaskScheduler _taskScheduler;

        public MouseCursorManager(Dispatcher uiDispatcher)
        {
            _uiDispatcher = uiDispatcher;
            _cursorMap = new Dictionary<object, Cursor>();
            _cursorStack = new List<object>();

            _taskScheduler = new OrderedTaskScheduler();
        }

        public virtual void SetWait(object key)
        {
            Set(key, Cursors.Wait);
        }

        public void Set(object key, Cursor value)
        {
            Task task = new Task(() => SetTask(key, value));
            task.Start(_taskScheduler);
        }

        public void Clear(object key)
        {
            Task task = new Task(() => ClearTask(key));
            task.Start(_taskScheduler);
        }

        public void Reset()
        {
            Task task = new Task(ResetTask);
            task.Start(_taskScheduler);
        }

        protected virtual void SetTask(object key, Cursor value)
        {
            // Removing the key before adding it moves a key that is set again to the top. For
            // example, Set(A, Wait), Set(B, Hand), Set(A, Wait) shows Wait, and Clear(A) then
            // falls back to Hand.
            _cursorStack.Remove(key);
            _cursorMap[key] = value;
            _cursorStack.Add(key);
            UpdateCursor();
        }

        protected virtual void ClearTask(object key)
        {
            _cursorStack.Remove(key);
            _cursorMap.Remove(key);
            UpdateCursor();
        }

        protected virtual void ResetTask()
        {
            _cursorMap.Clear();
            _cursorStack.Clear();
            UpdateCursor();
        }

        private void UpdateCursor()
        {
            if (_uiDispatcher.CheckAccess())
            {
                // With no keys left, null removes the override and WPF returns to each element's
                // own cursor.
                Cursor? cursor = null;

                var cursorKey = _cursorStack.LastOrDefault();
                if (cursorKey != null)
                {
                    cursor = _cursorMap[cursorKey];
                }

                System.Windows.Input.Mouse.OverrideCursor = cursor;
            }

            else
            {
                _uiDispatcher.Invoke(UpdateCursor, DispatcherPriority.DataBind);
            }
        }
    }
}
