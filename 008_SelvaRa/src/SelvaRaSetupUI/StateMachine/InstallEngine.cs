/*
 * Forwards engine calls (elevate, detect, plan, apply and launching an approved executable) to the
 * engine held by CustomBootstrapper. It passes the installer window handle where the call takes
 * one and plans with the launch action from InstallData. Shutdown turns the shared InstallData
 * restart state into the exit code and quits the engine. Log messages go either to the engine log
 * or to the Log logger.
 */
using SelvaRa.Library.Logging;
using SelvaRaSetupUI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.StateMachine
{
	public class InstallEngine
	{
        public InstallEngine(CustomBootstrapper bootstrapper, InstallData data)
        {
            Bootstrapper = bootstrapper;
            Data = data;
        }

        public CustomBootstrapper Bootstrapper { get; }
        public InstallData Data { get; }
        public bool IsShutDown { get; private set; }        

        public void Elevate()
        {
            Bootstrapper.Engine.Elevate(Bootstrapper.InstallerWindowHandle);
        }

        public void Detect()
        {
            Bootstrapper.Engine.Detect(Bootstrapper.InstallerWindowHandle);
        }
        
        public void Plan()
        {
            Bootstrapper.Engine.Plan(Data.LaunchAction);
        }

        public void Apply()
        {
            Bootstrapper.Engine.Apply(Bootstrapper.InstallerWindowHandle);
        }

        public void RunApprovedExe(string exeId, string arguments, int timeout)
        {
            Bootstrapper.Engine.LaunchApprovedExe(Bootstrapper.InstallerWindowHandle, exeId, arguments, timeout);
        }

        public void Shutdown()
        {
            // Guarded so that repeated calls quit the engine only once.
            if (!IsShutDown)
            {
                IsShutDown = true;

                if (Data.RestartOnShutdown)
                {
                    // Only the two restart codes below change Result, so a forced restart with no
                    // restart code keeps the Result set earlier.
                    switch (Data.RestartCode)
                    {
                        case ApplyRestart.RestartRequired:
                            Data.Result = EngineExitCode.RebootRequired;
                            break;
                        case ApplyRestart.RestartInitiated:
                            Data.Result = EngineExitCode.RebootInitiated;
                            break;
                    }
                }

                Bootstrapper.Engine.Quit((int)Data.Result);
            }
        }

        public void LogDebug(string message)
        {
            LogLevel level = LogLevel.Debug;
            Bootstrapper.Engine.Log(level, message);
        }

        public void LogError(string id, ErrorType type, int errorCode, string message)
        {
            // Writes type:id:errorCode:message to the Log logger, not to the engine log.
            Log.Error($"{type}:{id}:{errorCode}:{message}");
        }

        public void LogError(string message)
        {
            Log.Error(message);
        }
    }
}
