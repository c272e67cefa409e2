/*
 * Holds the state of one setup run. The constructor turns the parsed command into fixed flags for
 * action, display and restart policy. The settable members are filled in as the run goes on, such
 * as the upgrade flags, the restart code, errors and the exit result. The computed restart
 * properties combine the fixed policy with the restart code to decide whether to ask the user and
 * whether to reboot at shutdown.
 */
using SelvaRaSetupUI.Bootstrapper;
using SelvaRaSetupUI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Collections.Generic;

namespace SelvaRaSetupUI.StateMachine
{
	public class InstallData
	{
        public InstallData(Command command, BootstrapperData data, Bundle bundle)
        {
            BootstrapperData = data;
            Bundle = bundle;

            RelatedBundles = new List<RelatedBundle>();
            RelatedMsiPackages = new List<RelatedMsiPackage>();

            // Stays NotExecuted unless the run sets another result, and it is the value
            // InstallEngine.Shutdown passes to Quit.
            Result = EngineExitCode.NotExecuted;

            RequiresElevation = true;

            // An Arp resume always becomes an uninstall, and any other resume keeps the command's
            // own action.
            LaunchAction = command.Resume == ResumeType.Arp ? LaunchAction.Uninstall : command.Action;

            IsResuming = command.Resume == ResumeType.Reboot;
            DisplayUI = command.Display == Display.Passive || command.Display == Display.Full;
            // Passive display counts as unattended yet still shows UI, so only Full is attended.
            IsUnattended = command.Display != Display.Full;

            RestartOption = command.Restart;
            IsForcedRestart = RestartOption == Restart.Always;
            IsRestartAllowed = RestartOption != Restart.Never;
        }

        public BootstrapperData BootstrapperData { get; }
        public Bundle Bundle { get; }
        public List<RelatedBundle> RelatedBundles { get; }
        public List<RelatedMsiPackage> RelatedMsiPackages { get; }

        public bool IsUpgrade { get; set; }
        public bool IsDowngrade { get; set; }
        public LaunchAction LaunchAction { get; set; }

        public ResumeType ResumeType { get; }
        public bool IsResuming { get; }
        public bool DisplayUI { get; }
        public bool IsUnattended { get; }
        public string ExecutablePath { get; set; }
        public bool RunAfterInstall { get; set; }
        public int PhaseCount { get; set; }
        public bool RequiresElevation { get; set; }
        public bool IsCanceled { get; set; }

        public Restart RestartOption { get; }
        public bool IsForcedRestart { get; }
        public bool IsRestartAllowed { get; }
        public ApplyRestart RestartCode { get; set; }

        public bool IsRestartNeeded => RestartCode != ApplyRestart.None && IsRestartAllowed;
        public bool ShouldAskUserForRestart => IsRestartNeeded && !IsForcedRestart && !IsUnattended;
        public bool IsRestartBlockedByUser { get; set; }
        /// <summary>
        /// &amp;&amp; binds before ||, so a forced restart sets this even when the user blocked it
        /// or no restart code was reported. For example, a Prompt policy with RestartRequired
        /// restarts only if the user did not block it.
        /// </summary>
        public bool RestartOnShutdown => IsRestartNeeded && !IsRestartBlockedByUser || IsForcedRestart;

        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public EngineExitCode Result { get; set; }
	}
}
