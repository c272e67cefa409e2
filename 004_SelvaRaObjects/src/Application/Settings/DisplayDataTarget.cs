namespace SelvaRa.Objects.Application.Settings
{
    /// <summary>
    /// Which set of visible data columns a setting applies to.
    /// </summary>
    public enum DisplayDataTarget
    {
        None = 0,
        Application,
        Printer,
        Export
    }
}
