/*
 * Page kinds for the uninstall and install wizards. Install adds Eula and TypeSelection, and both
 * share Progress, Success and Failure.
 */
using System;

using SelvaRaSetupUI.StateMachine;
using SelvaRaSetupUI.View.ViewModels;
using SelvaRaSetupUI.Common;

namespace SelvaRaSetupUI.View.ViewModels
{
    public enum UninstallWizardPageType
    {
        None,
        Welcome,
        Features,
        Progress,
        Success,
        Failure
    }

    public enum InstallWizardPageType
    {
        None,
        Welcome,
        Eula,
        TypeSelection,
        Features,
        Progress,
        Success,
        Failure
    }
}
