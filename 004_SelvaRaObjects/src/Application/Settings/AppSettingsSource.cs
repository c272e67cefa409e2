namespace SelvaRa.Objects.Application.Settings
{
    /// <summary>
    /// Where a set of application settings is stored: the defaults for everyone, the settings of
    /// this PC, or those of the signed-in user.
    /// </summary>
    public enum AppSettingsSource
    {
        None = 0,
        Default = 1,
        LocalPc = 2,
        User = 3
    }
}
