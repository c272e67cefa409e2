namespace SelvaRa.Objects.Application
{
    /// <summary>
    /// The edition an activation key is issued for: a standalone site, or a client of an
    /// enterprise server.
    /// </summary>
    public enum ServerInstallType
    {
        Standalone = 0,
        ClientServer = 1
    }
}
