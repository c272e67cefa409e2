using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataGuard;

namespace SelvaRa.Dialogs
{
    public partial class SelectAccessLevelItemsDialog : Dialog
    {
        public SelectAccessLevelItemsDialog(SelectAccessLevelItemsDialogVM context) : base(context) => InitializeComponent();
    }
}
