using System.ComponentModel;
using System.IO;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SelvaRaSetupUI.Bootstrapper;
using SelvaRaSetupUI.Common;
using SelvaRaSetupUI.StateMachine;
using SelvaRaSetupUI.View;
using SelvaRaSetupUI.View.ViewModels;

[assembly: BootstrapperApplication(typeof(SelvaRaSetupUI.CustomBootstrapper))]

namespace SelvaRaSetupUI
{
    /// <summary>
    /// The bootstrapper application Burn creates (named by BootstrapperCore.config beside this
    /// assembly). Burn calls Run on its UI thread; the states hook the engine events of this class.
    /// </summary>
    public class CustomBootstrapper : BootstrapperApplication
    {
        /// <summary>
        /// Handle of the wizard window, handed to the engine as the parent of its prompts.
        /// </summary>
        public System.IntPtr InstallerWindowHandle { get; private set; }

        protected override void Run()
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

            var bootstrapperData = new BootstrapperData(Engine);
            var bundle = BundleManifest.Load(Engine, Path.Combine(bootstrapperData.WorkingDirectory, BundleManifest.FileName));
            var installData = new InstallData(Command, bootstrapperData, bundle);
            var installEngine = new InstallEngine(this, installData);
            var stateMachine = new InstallerStateMachine(installEngine);

            // Uninstall (also the one an Add/Remove Programs resume gives) gets its own wizard.
            Wizard wizard;
            if (installData.LaunchAction == LaunchAction.Uninstall)
            {
                wizard = new UninstallWizard(stateMachine);
            }
            else
            {
                wizard = new InstallWizard(stateMachine);
            }

            var window = new MainWindow { DataContext = wizard };
            InstallerWindowHandle = new WindowInteropHelper(window).EnsureHandle();
            window.Closing += (sender, e) => HandleWindowClosing(stateMachine, e);

            // Burn raises Shutdown once Engine.Quit has ended its run; the dispatcher stops then.
            Shutdown += (sender, e) => dispatcher.InvokeShutdown();

            if (installData.DisplayUI)
            {
                window.Show();
            }

            stateMachine.StartEngine();
            Dispatcher.Run();
        }

        /// <summary>
        /// Closing the window on the last page exits; before that it cancels and the window stays
        /// to show the outcome.
        /// </summary>
        private static void HandleWindowClosing(InstallerStateMachine stateMachine, CancelEventArgs e)
        {
            if (stateMachine.CanExit())
            {
                stateMachine.Exit();
                return;
            }

            stateMachine.Cancel();
            e.Cancel = true;
        }
    }
}
