/*
 * Holds one signature reason's text and a selection flag as notifying properties.
 * SecuritySettingsGroup edits Reason in place and removes every item whose IsSelected is set.
 */
using SelvaRa.Library;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class SignatureReasonVM : ValidatedNotifier
    {
        public SignatureReasonVM(string reason)
        {
            Reason = reason;
        }

        public string Reason
        {
            get => GetNotifyProperty<string>();
            set => SetNotifyProperty(value);
        }

        public bool IsSelected
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value);
        }
    }
}
