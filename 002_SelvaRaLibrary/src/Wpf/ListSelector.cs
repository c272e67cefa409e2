using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SelvaRa.Library.Wpf
{
	/// <summary>
	/// Keeps a list of selectable items and the ones among them that are selected, in the order
	/// the comparison gives. Validate runs on each change of the selection.
	/// </summary>
	public class ListSelector<T> : ValidatedNotifier, IDisposable
	{
		private readonly Comparison<SelectableItem<T>> _comparison;
		private readonly ObservableCollection<SelectableItem<T>> _available = new ObservableCollection<SelectableItem<T>>();
		private readonly ObservableCollection<SelectableItem<T>> _selected = new ObservableCollection<SelectableItem<T>>();

		public ListSelector() : this(null) { }

		public ListSelector(Comparison<SelectableItem<T>> comparison)
		{
			_comparison = comparison;
			AvailableItems = new ReadOnlyObservableCollection<SelectableItem<T>>(_available);
			SelectedItems = new ReadOnlyObservableCollection<SelectableItem<T>>(_selected);
		}

		public ReadOnlyObservableCollection<SelectableItem<T>> AvailableItems { get; }

		public ReadOnlyObservableCollection<SelectableItem<T>> SelectedItems { get; }

		public void AddRange(IEnumerable<T> values)
		{
			AddRange(values.Select(p => new SelectableItem<T>(p)));
		}

		public void AddRange(IEnumerable<SelectableItem<T>> items)
		{
			var all = _available.Concat(items).ToList();
			if (_comparison != null)
				all.Sort(_comparison);
			_available.Clear();
			foreach (var item in all)
			{
				item.PropertyChanged -= HandleItemPropertyChanged;
				item.PropertyChanged += HandleItemPropertyChanged;
				_available.Add(item);
			}
			UpdateSelection();
		}

		/// <summary>
		/// Selects the items whose value is in the given list and clears the others; null clears all.
		/// </summary>
		public void SetSelectedItems(IEnumerable<T> values)
		{
			var set = values?.ToList() ?? new List<T>();
			foreach (var item in _available)
				item.IsSelected = set.Any(p => EqualityComparer<T>.Default.Equals(p, item.Value));
			UpdateSelection();
		}

		public void ClearAll()
		{
			foreach (var item in _available)
			{
				item.PropertyChanged -= HandleItemPropertyChanged;
				item.Dispose();
			}
			_available.Clear();
			UpdateSelection();
		}

		public virtual void Validate() { }

		public void Dispose()
		{
			ClearAll();
		}

		private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(SelectableItem<T>.IsSelected))
				UpdateSelection();
		}

		private void UpdateSelection()
		{
			var selected = _available.Where(p => p.IsSelected).ToList();
			if (!selected.SequenceEqual(_selected))
			{
				_selected.Clear();
				foreach (var item in selected)
					_selected.Add(item);
				OnPropertyChanged(nameof(SelectedItems));
			}
			Validate();
		}
	}
}
