/*
 * Builds the last page of the uninstall wizard from its page type and the shared InstallData.
 * Success shows a finish message with the application name; a failure shows a cancel notice or the
 * error code plus any error message. Back and Cancel are hidden either way.
 */
using System;
using SelvaRaSetupUI.StateMachine;
namespace SelvaRaSetupUI.View.ViewModels
{
    public class UninstallCompletePage : WizardPage
    {
        public UninstallCompletePage(UninstallWizardPageType pageType, InstallData installData)
            : base(pageType, "", null, true, true, true)
        {
            ShowBackButton = false;
            ShowCancelButton = false;
            // Unlike the install page, success here depends only on the page type, not on package
            // results.
            if (pageType == UninstallWizardPageType.Success)
            {
                this.Title = HvInstallerResources.UninstallSuccess;
                this.NextText = HvInstallerResources.btn_Finish;
                this.CompletionMessage = string.Format(HvInstallerResources.ApplicationUninstallSuccessful,
                    InstallConstants.ApplicationName);
            }
            else
            {
                this.Title = HvInstallerResources.UninstallFailed;
                this.NextText = HvInstallerResources.btn_Exit;
                if (installData.IsCanceled)
                {
                    this.CompletionMessage = HvInstallerResources.UninstallCancelled;
                }
                else
                {
                    string linebreak = Environment.NewLine;
                    int errorCode = installData.ErrorCode;
                    // Codes above one million in magnitude print as eight-digit hex; for example
                    // -2147467259 gives 0x80004005, while 1605 stays 1605.
                    string errorFormat = Math.Abs(errorCode) > 1000000 ? "0x{0:X8}" : "{0:D}";
                    this.CompletionMessage = HvInstallerResources.UninstallError + linebreak + linebreak +
                                             HvInstallerResources.ErrorCode + ": " +
                                             string.Format(errorFormat, errorCode);
                    if (!string.IsNullOrEmpty(installData.ErrorMessage))
                    {
                        this.CompletionMessage += linebreak + installData.ErrorMessage;
                    }
                }
            }
        }
        public string CompletionMessage { get; protected set; }
    }
}
