/*
 * Code-behind for a WPF dialog whose constructor passes a CreateReportDialogVM to the Dialog base
 * class and then builds the layout from its XAML.
 */
using library = SelvaRa.Library;
using vm = SelvaRa.ViewModels;
using obj = SelvaRa.Objects.Data;

using System.Windows;

using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs {
	public partial class CreateReportDialog : Dialog {

		public CreateReportDialog(CreateReportDialogVM context) : base(context) {
			InitializeComponent();
		}

	}

}
