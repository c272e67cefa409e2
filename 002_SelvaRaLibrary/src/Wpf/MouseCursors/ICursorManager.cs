using System.Windows.Input;

namespace SelvaRa.Library.Wpf.MouseCursors
{
    /// <summary>
    /// Manages the mouse cursors across dependant applications.
    /// </summary>
    public interface ICursorManager
    {
        /// <summary>
        /// Set the cursor to appear as "waiting" until the corresponding call to <see cref="Clear"/>
        /// with the same key is made.
        /// </summary>
        /// <param name="key">The key associated with this cursor. You must later call <see cref="Clear"/>
        /// with the same key object.</param>
        void SetWait(object key);

        /// <summary>
        /// Set the application's cursor to the value until the corresponding call to <see cref="Clear"/> is
        /// made with the same key.
        /// </summary>
        /// <param name="key">The key associated with this cursor. You must later call <see cref="Clear"/>
        /// with the same key object.</param>
        /// <param name="value">The cursor to use.</param>
        void Set(object key, Cursor value);

        /// <summary>
        /// Clear the cursor associated with the key.
        /// </summary>
        /// <param name="key">The key associated with a previous call to <see cref="SetWait"/> or <see cref="Set"/>.</param>
        void Clear(object key);

        /// <summary>
        /// Clear all cursors associated with this manager.
        /// </summary>
        void Reset();
    }
}
