namespace SelvaRa.Library.Wpf.Dialogs
{
    /// <summary>
    /// Flag enum attribute defining the buttons of a <see cref="DialogWindow"/>.
    /// </summary>
    [System.Flags]
    public enum DialogButtons : byte
    {
        /// <summary>
        /// Used when the dialog does not contain any buttons.
        /// </summary>
        None = 0,

        /// <summary>
        /// <see cref="DialogButtons"/> for accepting the dialog.
        /// </summary>
        Accept = 0b00000001,

        /// <summary>
        /// <see cref="DialogButtons"/> for declining the dialog.
        /// </summary>
        Decline = 0b00000010,

        /// <summary>
        /// <see cref="DialogButtons"/> for cancelling/closing the dialog.
        /// </summary>
        Cancel = 0b00000100,

        /// <summary>
        /// All <see cref="DialogButtons"/> except the <see cref="Cancel"/> button.
        /// </summary>
        AcceptDecline = Accept | Decline,

        /// <summary>
        /// All <see cref="DialogButtons"/> except the <see cref="Decline"/> button.
        /// </summary>
        AcceptCancel = Accept | Cancel,

        /// <summary>
        /// All <see cref="DialogButtons"/>..
        /// </summary>
        AcceptDeclineCancel = Accept | Decline | Cancel
    }
}
