namespace SelvaRaDBInstaller
{
    /// <summary>
    /// Process exit codes of the installer, also sent to the Burn host with the error and terminate
    /// messages. 0 is success.
    /// </summary>
    public enum ExitCode
    {
        MissingTargetVersion = 1,
        MissingServerName = 2,
        MissingInstanceName = 3,
        UnableToConnectToDatabase = 4,
        SqlCmdNotFound = 5,
        SchemaScriptFailed = 6,
        CrcIntegrityFailure = 7,
        UnableToUnlockDatabase = 8,
        FailedToCreateCredentials = 9,
        FailedToCreateAppRole = 10,
        InvalidCredentials = 11,
        ErrorDuringExecution = 12,
    }
}
