using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataHistory;

namespace SelvaRa.Dialogs
{
    public partial class ImportFileDialog : Dialog
    {
        public ImportFileDialog(ImportFileDialogViewModel context) : base(context) => InitializeComponent();
    }
}
