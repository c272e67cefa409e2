/*
 * Bundles a system configuration with the password action that a dialog event requests, and passes
 * true and null to the DialogEventArgs base constructor. Both properties have public setters, so a
 * handler can replace them after the arguments are built.
 */
using System;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Data;

namespace SelvaRa.Objects.Events
{
    public class ApplicationPasswordEventArgs : DialogEventArgs
    {
        #region Constructor(s)
        /// <summary>
        /// Arguments for a password action
        /// </summary>
        /// <param name="action"></param>
        public ApplicationPasswordEventArgs(SystemConfig systemConfig, ApplicationPasswordAction action) : base(true, null)
        {
            SystemConfig = systemConfig;
            Action = action;
        }
        #endregion

        #region Properties
        public SystemConfig SystemConfig { get; set; }

        public ApplicationPasswordAction Action { get; set; }
        #endregion

        #region SubTypes
        /// <summary>
        /// Nested in the event-argument class, so callers name it
        /// ApplicationPasswordEventArgs.ApplicationPasswordAction.
        /// </summary>
        public enum ApplicationPasswordAction
        {
            Enable,
            Disable,
            Change,
            Login,
            Unlock
        }
        #endregion
    }
}
