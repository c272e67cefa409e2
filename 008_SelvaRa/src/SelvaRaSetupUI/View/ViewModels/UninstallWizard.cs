/*
 * Drives the uninstall wizard through Welcome, Options, progress and result pages, moved by the
 * Next and Back commands and by state machine milestones. FeatureSelect shows Welcome. The
 * Features step marks every bundle package Absent and calls ApplyFeatures. Plan revisits the SQL
 * Server package according to RemoveDatabase, and Complete picks the Success or Failure page from
 * the result code. The UninstallOptions object is created here and passed to the state machine's
 * SetProgress.
 */
using System;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SelvaRaSetupUI.Bootstrapper;
using SelvaRaSetupUI.Common;
using SelvaRaSetupUI.StateMachine;
namespace SelvaRaSetupUI.View.ViewModels
{
    public class UninstallWizard : Wizard
    {
        public UninstallWizard(InstallerStateMachine stateMachine)
            : base(stateMachine)
        {
            // The options are built from the shared InstallData before SetProgress receives them,
            // and the blank None page is set so CurrentPage is not null before the first
            // milestone.
            this.FeatureOptions = new UninstallOptions(_installData);
            _stateMachine.SetProgress(this.FeatureOptions);
            this.ShowHeader = true;
            this.SetWizardPage(UninstallWizardPageType.None);
        }
        public UninstallOptions FeatureOptions { get; }
        protected override bool CanNext()
        {
            Enum pageType = CurrentPage.PageType;
            // PageType is an Enum; a page of another wizard type fails the nullable cast and
            // disables Next.
            if (pageType as UninstallWizardPageType? == null)
            {
                return false;
            }
            // Every uninstall page except Progress allows Next; Progress and unknown values fall
            // to the default.
            switch ((UninstallWizardPageType)pageType)
            {
                case UninstallWizardPageType.None:
                case UninstallWizardPageType.Welcome:
                    return true;
                case UninstallWizardPageType.Features:
                    return true;
                case UninstallWizardPageType.Success:
                case UninstallWizardPageType.Failure:
                    return true;
                default:
                    return false;
            }
        }
        protected override void GoNext()
        {
            Enum pageType = this.CurrentPage.PageType;
            if (pageType as UninstallWizardPageType? != null)
            {
                switch ((UninstallWizardPageType)pageType)
                {
                    case UninstallWizardPageType.None:
                    case UninstallWizardPageType.Welcome:
                        this.SetWizardPage(UninstallWizardPageType.Features);
                        return;
                    case UninstallWizardPageType.Features:
                        // Every package, the database server included, is requested Absent here;
                        // UpdateOptions may revise the matching SQL Server package when the Plan
                        // milestone arrives.
                        foreach (BundlePackage package in _installData.Bundle.Packages)
                        {
                            package.Action = RequestState.Absent;
                        }
                        // The progress page is set before ApplyFeatures is called, so the view
                        // already shows progress when the work starts.
                        this.SetWizardPage(UninstallWizardPageType.Progress);
                        _stateMachine.ApplyFeatures();
                        return;
                    case UninstallWizardPageType.Success:
                    case UninstallWizardPageType.Failure:
                        // Next on a result page ends the wizard by asking the state machine to
                        // exit.
                        _stateMachine.Exit();
                        return;
                    default:
                        return;
                }
            }
        }
        protected override bool CanBack()
        {
            Enum pageType = this.CurrentPage.PageType;
            // Back is offered only from the Features page; a non-uninstall page type compares as
            // null and gives false.
            return pageType as UninstallWizardPageType? == UninstallWizardPageType.Features;
        }
        protected override void GoBack()
        {
            // Checks CanBack again because the command can be executed without a preceding
            // CanExecute query.
            if (this.CanBack())
            {
                Enum pageType = this.CurrentPage.PageType;
                if (pageType as UninstallWizardPageType? == UninstallWizardPageType.Features)
                {
                    this.SetWizardPage(UninstallWizardPageType.Welcome);
                }
            }
        }
        protected override void HandleStateChanged(object sender, StateChangedEventArgs e)
        {
            // A null NewState or milestone is ignored, and milestones other than the three below
            // change nothing.
            InstallMilestone? newMilestone = e.NewState?.Milestone;
            if (newMilestone != null)
            {
                switch (newMilestone.GetValueOrDefault())
                {
                    case InstallMilestone.FeatureSelect:
                        this.LoadOptions();
                        this.SetWizardPage(UninstallWizardPageType.Welcome);
                        break;
                    case InstallMilestone.Plan:
                        this.UpdateOptions();
                        break;
                    case InstallMilestone.Complete:
                        // A zero result means success; any nonzero value, negative ones included,
                        // shows the failure page.
                        if (_installData.Result == 0)
                        {
                            this.SetWizardPage(UninstallWizardPageType.Success);
                        }
                        else
                        {
                            this.SetWizardPage(UninstallWizardPageType.Failure);
                        }
                        // Asks all relay commands to re-evaluate whether they can run, since the
                        // page changed without user input.
                        RelayCommand<object>.RequestRequeryAllCommands();
                        break;
                }
            }
        }
        private void LoadOptions()
        {
        }
        private void UpdateOptions()
        {
            // Only a package with that ID that is currently present is touched: Absent if the user
            // chose RemoveDatabase, otherwise Present so it stays installed.
            foreach (BundlePackage package in _stateMachine.InstallData.Bundle.Packages.Where(p =>
                         p.ID == "SqlServer2019Express" && p.State == PackageState.Present))
            {
                package.Action = FeatureOptions.RemoveDatabase ? RequestState.Absent : RequestState.Present;
            }
        }
        /// <summary>
        /// Unknown page types return without replacing CurrentPage.
        /// </summary>
        private void SetWizardPage(UninstallWizardPageType pageType)
        {
            switch (pageType)
            {
                case UninstallWizardPageType.None:
                    // The None placeholder shows no buttons at all.
                    this.CurrentPage = new WizardPage(pageType, "", null, false, false, false);
                    break;
                case UninstallWizardPageType.Welcome:
                    this.CurrentPage = new WizardPage(pageType,
                        HvInstallerResources.Uninstall + " " + _installData.BootstrapperData.WixBundleName, null, true,
                        false);
                    break;
                case UninstallWizardPageType.Features:
                    // The Features page labels Next as Uninstall and shows the UAC icon.
                    this.CurrentPage = new WizardPage(pageType, HvInstallerResources.Options,
                        HvInstallerResources.Uninstall, true, true, true, true);
                    break;
                case UninstallWizardPageType.Progress:
                    // While the uninstall runs, only Cancel is shown.
                    this.CurrentPage = new WizardPage(pageType, HvInstallerResources.UninstallInProgress, null, false,
                        false);
                    break;
                case UninstallWizardPageType.Success:
                    this.CurrentPage = new UninstallCompletePage(pageType, _stateMachine.InstallData);
                    break;
                case UninstallWizardPageType.Failure:
                    this.CurrentPage = new UninstallCompletePage(pageType, _stateMachine.InstallData);
                    break;
                default:
                    return;
            }
        }
    }
}
