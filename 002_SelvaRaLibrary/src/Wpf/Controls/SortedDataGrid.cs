using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Controls
{
	/// <summary>
	/// A data grid whose column sorting is done by a command (a sorting view model's SortCommand)
	/// with the column's sort member path, instead of by the grid's own view.
	/// </summary>
	public class SortedDataGrid : DataGrid
	{
		public static readonly DependencyProperty SortCommandProperty = DependencyProperty.Register(
			nameof(SortCommand), typeof(ICommand), typeof(SortedDataGrid), new PropertyMetadata(null));

		public ICommand SortCommand
		{
			get => (ICommand)GetValue(SortCommandProperty);
			set => SetValue(SortCommandProperty, value);
		}

		protected override void OnSorting(DataGridSortingEventArgs eventArgs)
		{
			if (SortCommand == null)
			{
				base.OnSorting(eventArgs);
				return;
			}
			eventArgs.Handled = true;
			var path = eventArgs.Column.SortMemberPath;
			if (SortCommand.CanExecute(path))
				SortCommand.Execute(path);
		}
	}
}
