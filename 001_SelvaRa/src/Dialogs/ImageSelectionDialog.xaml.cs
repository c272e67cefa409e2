using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class ImageSelectionDialog : Dialog
    {
        public ImageSelectionDialog(ImageSelectionDialogViewModel context) : base(context) => InitializeComponent();
    }
}
