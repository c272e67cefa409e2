using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Reporting;

namespace SelvaRa.Reporting
{
    public partial class SilentPdfDialog : Dialog
    {
        public SilentPdfDialog(PrintPreviewDialogVM context) : base(context)
        {
            InitializeComponent();
            ReportBrowser.Attach(_browser, context);
        }
    }
}
