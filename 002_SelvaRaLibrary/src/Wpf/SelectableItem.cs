using System;

namespace SelvaRa.Library.Wpf
{
	/// <summary>
	/// A value with a display name and a selection flag, for lists the user picks from.
	/// </summary>
	public class SelectableItem<T> : Notifier, IDisposable
	{
		private readonly string _name;

		public SelectableItem(T value) : this(value, value?.ToString()) { }

		public SelectableItem(T value, string name)
		{
			Value = value;
			_name = name;
		}

		public T Value { get; }

		public virtual string Name => _name;

		public bool IsSelected
		{
			get => GetNotifyProperty<bool>();
			set => SetNotifyProperty(value);
		}

		public override string ToString() => Name;

		public virtual void Dispose() { }
	}
}
