using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.Management;

namespace SelvaRa.Dialogs
{
    public partial class ManualArchiveDialog : Dialog
    {
        public ManualArchiveDialog(ArchiveDialogViewModel context) : base(context) => InitializeComponent();
    }
}
