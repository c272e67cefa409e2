namespace SelvaRa.Library.Wpf.Dialogs
{
    /// <summary>
    /// <see cref="DialogMessageType"/>s used for <see cref="DialogWindow"/>s.
    /// </summary>
    public enum DialogMessageType
    {
        /// <summary>
        /// Designates a <see cref="DialogMessageType"/> with a specific type meaning, containing a '?' besides the item description image.
        /// </summary>
        Question,

        /// <summary>
        /// Designates a <see cref="DialogMessageType"/> with a specific type meaning, containing the international symbol for information ('i' letter) besides the item description image.
        /// </summary>
        Information,

        /// <summary>
        /// Designates a <see cref="DialogMessageType"/> with a specific type meaning, containing a '!' besides the item description image.
        /// </summary>
        Warning,

        /// <summary>
        /// Designates a <see cref="DialogMessageType"/> with a specific type meaning, containing a cross besides the item description image.
        /// </summary>
        Error,

        /// <summary>
        /// Designates an icon that is generic - does not have a specific type meaning.
        /// </summary>
        Other
    }
}
