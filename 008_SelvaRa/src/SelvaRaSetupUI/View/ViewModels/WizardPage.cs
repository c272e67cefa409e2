/*
 * Holds a wizard page's kind, title and which navigation buttons it shows; the constructor fills
 * them, and subclasses may change them afterwards through protected setters. A null nextText falls
 * back to the default Next label.
 */
using System;
using SelvaRaSetupUI.StateMachine;
namespace SelvaRaSetupUI.View.ViewModels
{
    public class WizardPage : Notifier
    {
        public WizardPage(Enum pageType, string title = "", string nextText = null, bool showNextButton = true,
            bool showBackButton = true, bool showCancelButton = true, bool showUacIcon = false)
        {
            this.PageType = pageType;
            this.Title = title;
            this.NextText = nextText ?? HvInstallerResources.btn_Next;
            this.ShowNextButton = showNextButton;
            this.ShowBackButton = showBackButton;
            this.ShowCancelButton = showCancelButton;
            this.ShowUac = showUacIcon;
        }
        public Enum PageType { get; }
        public string Title { get; protected set; }
        public string NextText { get; protected set; }
        public bool ShowNextButton { get; protected set; }
        public bool ShowBackButton { get; protected set; }
        public bool ShowCancelButton { get; protected set; }
        /// <summary>
        /// Not set by the constructor, so it stays false unless a subclass turns it on.
        /// </summary>
        public bool ShowRebootLaterButton { get; protected set; }
        public bool ShowUac { get; protected set; }
    }
}
