using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataGuard.Geography;

namespace SelvaRa.Dialogs
{
    public partial class ManageLocationsDialog : Dialog
    {
        public ManageLocationsDialog(ManageLocationsDialogVM context) : base(context) => InitializeComponent();
    }
}
