namespace SelvaRaSetupUI.Common
{
    /// <summary>
    /// The outcomes the wizard compares InstallData.Result with.
    /// </summary>
    public static class InstallResult
    {
        public const EngineExitCode Success = EngineExitCode.Success;
    }
}
