/*
 * WPF dialog that hands its view model to the base Dialog, then loads its XAML layout.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class ViewSignaturesDialog : Dialog
    {
        /// <summary>
        /// The base constructor receives the context before InitializeComponent builds the markup.
        /// </summary>
        public ViewSignaturesDialog(ViewSignaturesDialogVM context) : base(context) => InitializeComponent();
    }
}
