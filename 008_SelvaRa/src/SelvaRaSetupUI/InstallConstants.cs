namespace SelvaRaSetupUI
{
    /// <summary>
    /// Fixed values the wizard shows; ApplicationName fills the {0} of the installer messages.
    /// </summary>
    public static class InstallConstants
    {
        public const string ApplicationName = "SelvaRa Elite";
    }
}
