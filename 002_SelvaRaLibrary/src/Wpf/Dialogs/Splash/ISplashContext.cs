namespace SelvaRa.Library.Wpf.Dialogs.Splash
{
    /// <summary>
    /// Provides access to setting the state of a splash screen from within the application being loaded.
    /// </summary>
    public interface ISplashContext
    {
        /// <summary>
        /// Gets or sets the <see cref="Splash"/> screen's current State.
        /// </summary>
        string Status { get; set; }

        /// <summary>
        /// Sets the Current status of the Splash Screen.
        /// </summary>
        /// <param name="status">The new Status.</param>
        void SetStatus(string status);

        /// <summary>
        /// Closes the <see cref="Splash"/> screen.
        /// </summary>
        void Close();
    }
}
