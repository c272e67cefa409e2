using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.Management;

namespace SelvaRa.Dialogs
{
    public partial class ManualRestoreDialog : Dialog
    {
        public ManualRestoreDialog(RestoreDialogViewModel context) : base(context) => InitializeComponent();
    }
}
