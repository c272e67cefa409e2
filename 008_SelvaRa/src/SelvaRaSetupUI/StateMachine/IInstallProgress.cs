/*
 * Progress contract the installer updates. It holds a separate label, package count, current
 * package number, fraction and package name for acquiring and for installing, plus a log sink.
 */
using System.Collections.Generic;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SelvaRaSetupUI.StateMachine
{
    public interface IInstallProgress
    {
        string AcquisitionLabel { get; set; }

        bool ShowAcquisitionProgress { get; set; }

        int TotalPackagesToAcquire { get; set; }

        int AcquiringPackageNumber { get; set; }

        double AcquisitionProgress { get; set; }

        string AcquiringPackageName { get; set; }

        string InstallLabel { get; set; }

        int TotalPackagesToInstall { get; set; }

        int InstallingPackageNumber { get; set; }

        double InstallProgress { get; set; }

        string InstallPackageName { get; set; }

        /// <summary>
        /// InstallMessage is the WiX bootstrapper's message type, so each entry keeps the engine's
        /// own classification.
        /// </summary>
        void AddLogEntry(InstallMessage messageType, string message, int displayParameters, IList<string> data, string packageId);
    }
}
