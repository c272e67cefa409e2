using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Dialogs
{
    public partial class ProgressDialog : Dialog
    {
        public ProgressDialog(ProgressDialogViewModel context) : base(context) => InitializeComponent();
    }
}
