using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for a new or edited signature reason.
    /// </summary>
    public class SignatureReasonDialogEventArgs : DialogEventArgs
    {
        public SignatureReasonDialogEventArgs() : base(true)
        {
        }

        public string Title { get; set; }
        public string Reason { get; set; }
    }
}
