/*
 * Backs the progress screen with two parallel groups of values, one for acquiring packages and one
 * for installing them. Each group has a label, a package count, the current package number, a
 * progress value and a package name, all stored through the Notifier base helpers. AddLogEntry
 * appends formatted engine messages to InstallLog, an observable collection exposed as IList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SelvaRaSetupUI.View.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Linq;

namespace SelvaRaSetupUI.StateMachine
{
    public class InstallerProgress : Notifier, IInstallProgress
    {
        public InstallerProgress()
        {
            InstallLog = new ObservableCollection<string>();
        }

        public string AcquisitionLabel { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public bool ShowAcquisitionProgress { get => GetNotifyProperty<bool>();  set => SetNotifyProperty(value); }
        public int TotalPackagesToAcquire { get => GetNotifyProperty<int>(); set => SetNotifyProperty(value); }
        public int AcquiringPackageNumber { get => GetNotifyProperty<int>(); set => SetNotifyProperty(value); }
        public double AcquisitionProgress { get => GetNotifyProperty<double>(); set => SetNotifyProperty(value); }        
        public string AcquiringPackageName { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }

        public string InstallLabel { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public int TotalPackagesToInstall { get => GetNotifyProperty<int>(); set => SetNotifyProperty(value); }
        public int InstallingPackageNumber { get => GetNotifyProperty<int>(); set => SetNotifyProperty(value); }
        public double InstallProgress { get => GetNotifyProperty<double>(); set => SetNotifyProperty(value); }
        public string InstallPackageName { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }

        public void AddLogEntry(InstallMessage messageType, string message, int displayParameters, IList<string> data, string packageId)
        {
            // For data ["a","b"] this produces a line like "<timestamp> - Error - text - 0 - a||b
            // - pkg". Empty data leaves an empty segment, and data must not be null because
            // ToArray is called on it.
            InstallLog.Add($"{DateTime.Now:yyyy-MM-dd_HH:mm:ss.fff} - {messageType} - {message} - {displayParameters} - {string.Join("||", data.ToArray())} - {packageId}");
        }

        public IList<string> InstallLog { get; }        
    }
}
