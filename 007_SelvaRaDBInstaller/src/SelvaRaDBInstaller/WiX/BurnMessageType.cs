namespace SelvaRaDBInstaller.WiX
{
    /// <summary>
    /// Message types of the Burn engine's embedded pipe protocol: the embedded messages (error,
    /// progress) and the generic pipe messages (log, complete, terminate).
    /// </summary>
    public enum BurnMessageType : uint
    {
        Error = 1,
        Progress = 2,
        Log = 0xF0000001,
        InstallComplete = 0xF0000002,
        InstallTerminate = 0xF0000003,
    }
}
