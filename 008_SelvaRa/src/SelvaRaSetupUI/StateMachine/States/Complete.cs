/*
 * Final state of the run. In unattended mode it finishes at once with Data.ErrorCode as the code.
 * On exit it may start the installed executable, then shuts the engine down.
 */
using System.Threading;
using System.Windows;
using SelvaRaSetupUI.Common;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.IO;
using System.Diagnostics;

namespace SelvaRaSetupUI.StateMachine.States
{
    public class Complete : StateBase
    {
        public Complete(InstallEngine engine)
            : base(InstallMilestone.Complete, engine)
        {
        }

        public override void OnEnter()
        {
            if (Data.IsUnattended)
                Exit();
        }

        public override void OnExit()
        {
            // The executable is launched only for Install, with RunAfterInstall set, when the file
            // exists. Shutdown runs in every case.
            if (Data.LaunchAction == LaunchAction.Install && Data.RunAfterInstall && File.Exists(Data.ExecutablePath))
            {
                Process.Start(Data.ExecutablePath);
                Thread.Sleep(250);
            }
            
            Engine.Shutdown();
        }

        public void Exit()
        {
            OnComplete(Data.ErrorCode);
        }
    }
}
