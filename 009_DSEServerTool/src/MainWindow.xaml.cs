using System.Windows;

namespace DSEServerTool
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			this.InitializeComponent();
			// MainViewModel takes this window as Application.Current.MainWindow and may open dialogs
			// owned by it (connection error, login), so it is made once the window is loaded.
			this.Loaded += (sender, e) => this.DataContext = new MainViewModel();
		}
	}
}
