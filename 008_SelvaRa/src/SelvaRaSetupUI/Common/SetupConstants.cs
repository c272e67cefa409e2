/*
 * Holds setup constants: engine exit codes, milestone flags and Windows version numbers.
 */
using System;

namespace SelvaRaSetupUI.Common
{
    /// <summary>
    /// The numbers match Windows error codes, where 1641 and 3010 report success that involves a
    /// reboot.
    /// </summary>
    public enum EngineExitCode
    {
        Success = 0,
        InvalidFunction = 1,
        SkipRemainingActions = 259,
        RebootInitiated = 1641,
        RebootRequired = 3010,
        UserExit = 1602,
        Failure = 1603,
        NotExecuted = 1626
    }

    /// <summary>
    /// The values are powers of two, so milestones combine: Detect | Plan is 5.
    /// </summary>
    [Flags]
    public enum InstallMilestone
    {
        None = 0,
        Detect = 1,
        FeatureSelect = 2,
        Plan = 4,
        Apply = 8,
        Complete = 16
    }

    /// <summary>
    /// Each value is major*100+minor, for example 601 for 6.1. Shared values cannot tell a client
    /// version from a server version.
    /// </summary>
    public static class VersionNT
    {
        public const int WinXP = 501;
        public const int WinS03 = 502;
        public const int WinVista = 600;
        public const int WinS08 = 600;
        public const int Win7 = 601;
        public const int WinS08R2 = 601;
        public const int Win8 = 602;
        public const int WinS12 = 602;
        public const int Win10 = 603;
        public const int WinS16 = 603;
        public const int WinS19 = 603;
        public const int UacMinVersionNT = 600;
    }
}
