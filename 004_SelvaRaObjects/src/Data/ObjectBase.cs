using System.Runtime.CompilerServices;

namespace SelvaRa.Objects.Data
{
    /// <summary>
    /// Base for entity classes: key values for lookup, plus new and deletion state.
    /// </summary>
    public abstract class ObjectBase
    {
        /* Client specific DB entity classes should now extend this class */
        public abstract object[] GetKeyValues();
        /// <summary>
        /// Defaults to false; entities with surrogate ids override it to test for zero.
        /// </summary>
        public virtual bool IsNew => false;
        /// <summary>
        /// Deletion is only marked here; whoever saves must act on the flag.
        /// </summary>
        public virtual bool IsMarkedForDeletion { get; set; } = false;
    }
}
