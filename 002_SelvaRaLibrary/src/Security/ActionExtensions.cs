using System;
using System.Runtime.CompilerServices;

namespace SelvaRa.Library.Security
{
    /// <summary>
    /// A static class holding extension methods for the System.Action class
    /// </summary>
    internal static class ActionExtensions
    {
        #region Methods

        /// <summary>
        /// Embeds an Action Method in a region that garaunteed code integrity, even in the face of preemptive thread killing
        /// </summary>
        /// <param name="action"> The Action to perform</param>
        public static void ExecuteInConstrainedRegion(this Action action)
        {
            // Prepares the following finally block ahead of time so it can run without being
            // interrupted partway.
            RuntimeHelpers.PrepareConstrainedRegions();
            // The try block is left empty on purpose; only code in the finally block gets the
            // constrained-region guarantee.
            try
            {
            }
            finally
            {
                // Runs in the finally block, so a thread abort cannot stop the action partway
                // through.
                action();
            }
        }

        #endregion Methods
    }
}
