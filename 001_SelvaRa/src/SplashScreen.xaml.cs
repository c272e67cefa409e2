namespace SelvaRa
{
    #region

    using Library.Wpf.Dialogs.Splash;

    #endregion

    /// <summary>
    /// The splash screen.
    /// </summary>
    public partial class SplashScreen
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SplashScreen"/> class.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        public SplashScreen(SplashDialogViewModel context)
            : base(context)
        {
            // The base dialog already receives the view model, so this only builds the XAML
            // content.
            this.InitializeComponent();
        }

        #endregion
    }
}
