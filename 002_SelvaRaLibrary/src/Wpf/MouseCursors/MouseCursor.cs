/*
 * Exposes process-wide cursor overrides through one swappable manager and passes each call to it
 * unchanged.
 */
using System;
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.MouseCursors
{
    public static class MouseCursor
    {
        /// <summary>
        /// Built when the class is first used, from the current WPF Application's dispatcher, so an
        /// Application must exist by then.
        /// </summary>
        private static ICursorManager _cursorManager
            = new MouseCursorManager(System.Windows.Application.Current.Dispatcher);

        public static ICursorManager CursorManager
        {
            get { return _cursorManager; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(CursorManager));
                }

                // Replacing the manager calls Reset on the outgoing one before it is dropped.
                // Assigning the same instance again does nothing.
                if (_cursorManager != value)
                {
                    _cursorManager?.Reset();
                    _cursorManager = value;
                }
            }
        }

        public static void SetToWait(object key)
        {
            CursorManager.SetWait(key);
        }

        public static void Set(object key, Cursor value)
        {
            CursorManager.Set(key, value);
        }

        public static void Clear(object key)
        {
            CursorManager.Clear(key);
        }

        public static void Reset()
        {
            CursorManager.Reset();
        }
    }
}
