using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRa.Tests.SetupUI
{
    /// <summary>
    /// Test stand-in for the Burn engine: it is the IBootstrapperEngine behind BootstrapperCore's
    /// Engine, and answers Detect, Plan and Apply by calling the bootstrapper application's
    /// callbacks the way Burn does, for the packages it is given.
    /// </summary>
    public class BurnEngineStandIn : IBootstrapperEngine
    {
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_MOREDATA = unchecked((int)0x800700EA);

        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        private readonly Dictionary<string, long> _numbers = new Dictionary<string, long>();
        private IBootstrapperApplication _application;

        public BurnEngineStandIn(params string[] packageIds)
        {
            PackageIds = packageIds;
        }

        public string[] PackageIds { get; }
        public Dictionary<string, bool> Conditions { get; } = new Dictionary<string, bool>();
        public Dictionary<string, RequestState> PlannedStates { get; } = new Dictionary<string, RequestState>();
        public RelatedOperation? RelatedBundleOperation { get; set; }
        /// <summary>The error Apply reports on the first package, with a failing apply status.</summary>
        public int ApplyErrorCode { get; set; }
        public bool ApplyCalled { get; private set; }
        public int? ExitCode { get; private set; }
        public ManualResetEventSlim Quitted { get; } = new ManualResetEventSlim();

        /// <summary>
        /// Creates the bootstrapper application and hands it the engine and command, as
        /// BootstrapperCore's factory does for Burn.
        /// </summary>
        public T CreateApplication<T>(LaunchAction action, Display display) where T : BootstrapperApplication, new()
        {
            var application = new T();
            var engine = (Engine)Activator.CreateInstance(typeof(Engine), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
            object command = new Command();
            SetField(command, "action", action);
            SetField(command, "display", display);
            SetField(command, "restart", Restart.Never);
            typeof(BootstrapperApplication).GetProperty("Engine").SetValue(application, engine, BindingFlags.Instance | BindingFlags.NonPublic, null, null, null);
            typeof(BootstrapperApplication).GetProperty("Command").SetValue(application, command, BindingFlags.Instance | BindingFlags.NonPublic, null, null, null);
            _application = application;
            return application;
        }

        private static void SetField(object target, string name, object value)
        {
            typeof(Command).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public void Detect(IntPtr hwndParent)
        {
            _application.OnDetectBegin(false, PackageIds.Length);
            if (RelatedBundleOperation.HasValue)
            {
                _application.OnDetectRelatedBundle("{11111111-1111-1111-1111-111111111111}", RelationType.Upgrade, "", true, 0x0001000200030000, RelatedBundleOperation.Value);
            }
            foreach (string id in PackageIds)
            {
                _application.OnDetectPackageComplete(id, 0, PackageState.Absent);
            }
            _application.OnDetectComplete(0);
        }

        public void Plan(LaunchAction action)
        {
            _application.OnPlanBegin(PackageIds.Length);
            foreach (string id in PackageIds)
            {
                RequestState state = action == LaunchAction.Uninstall ? RequestState.Absent : RequestState.Present;
                _application.OnPlanPackageBegin(id, ref state);
                PlannedStates[id] = state;
            }
            _application.OnPlanComplete(0);
        }

        public void Apply(IntPtr hwndParent)
        {
            ApplyCalled = true;
            _application.OnApplyBegin();
            _application.OnApplyPhaseCount(2);
            foreach (string id in PackageIds)
            {
                _application.OnExecutePackageBegin(id, true);
                if (ApplyErrorCode != 0)
                {
                    _application.OnError(ErrorType.WindowsInstaller, id, ApplyErrorCode, "Fatal error during installation.", 0, 0, new string[0], 0);
                    _application.OnApplyComplete(unchecked((int)0x80070643), ApplyRestart.None);
                    return;
                }
                _application.OnExecuteProgress(id, 100, 100);
                _application.OnExecutePackageComplete(id, 0, ApplyRestart.None, 0);
            }
            _application.OnExecuteComplete(0);
            _application.OnApplyComplete(0, ApplyRestart.None);
        }

        public void Quit(int dwExitCode)
        {
            ExitCode = dwExitCode;
            Quitted.Set();
        }

        public void EvaluateCondition(string wzCondition, out bool pf)
        {
            pf = !Conditions.TryGetValue(wzCondition ?? "", out bool value) || value;
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!_strings.TryGetValue(wzVariable, out string value))
            {
                return E_NOTFOUND;
            }
            if (wzValue == IntPtr.Zero || pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return E_MOREDATA;
            }
            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            return 0;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            _strings[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            return _numbers.TryGetValue(wzVariable, out pllValue) ? 0 : E_NOTFOUND;
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            _numbers[wzVariable] = llValue;
        }

        public void Log(LogLevel level, string wzMessage)
        {
        }

        public int Elevate(IntPtr hwndParent)
        {
            return 0;
        }

        // Not reached by the setup's install states.
        public void GetPackageCount(out int pcPackages) => pcPackages = PackageIds.Length;
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return E_NOTFOUND; }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => throw new NotSupportedException();
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => throw new NotSupportedException();
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => throw new NotSupportedException();
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) => throw new NotSupportedException();
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) => throw new NotSupportedException();
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) => throw new NotSupportedException();
        public void SetVariableVersion(string wzVariable, long qwValue) => throw new NotSupportedException();
        public void CloseSplashScreen() => throw new NotSupportedException();
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) => throw new NotSupportedException();
    }
}
