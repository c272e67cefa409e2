using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SelvaRa.Library
{
	/// <summary>
	/// Base for bindable objects. Property values are kept by name, so a property needs no
	/// backing field: its getter calls GetNotifyProperty and its setter SetNotifyProperty.
	/// </summary>
	public class Notifier : INotifyPropertyChanged
	{
		private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// How a set raises PropertyChanged. The silent types store the value without an event,
		/// the forcing types raise it even for an equal value, and every other type raises it only
		/// when the value changed.
		/// </summary>
		public enum NotifyType
		{
			Auto = 0,
			PropertyChanged,
			Changed,
			ChangeOnly,
			OnChange,
			Update,
			Notify,
			Immediate,
			Delayed,
			AsynchronousChange,
			Display,
			PublicOnly,
			PropertyOnly,
			PropertyChanging,
			Validate,
			LogicalValidation,
			RequiresCustomValidation,
			Type2,
			None,
			WithoutEvent,
			Field,
			Internal,
			PrivateOnly,
			OnlyValidate,
			Always,
			Force,
			All,
			RaiseOnEqualityChecks
		}

		protected T GetNotifyProperty<T>([CallerMemberName] string propertyName = "")
		{
			// A name that was never set reads as default(T).
			return _properties.TryGetValue(propertyName, out object value) && value != null ? (T)value : default(T);
		}

		/// <summary>
		/// Creates the value on the first read and keeps it, as commands are built in their getters.
		/// </summary>
		protected T GetNotifyProperty<T>(Func<T> createValue, [CallerMemberName] string propertyName = "")
		{
			if (!_properties.TryGetValue(propertyName, out object value) || value == null)
			{
				value = createValue();
				_properties[propertyName] = value;
			}
			return (T)value;
		}

		protected bool SetNotifyProperty<T>(T value, string propertyName)
		{
			return SetNotifyProperty(value, NotifyType.Auto, propertyName);
		}

		protected bool SetNotifyProperty<T>(T value, NotifyType type = NotifyType.Auto, [CallerMemberName] string propertyName = "")
		{
			bool change = true;
			if (_properties.TryGetValue(propertyName, out object old))
				change = !EqualityComparer<T>.Default.Equals(old == null ? default(T) : (T)old, value);

			// The value is stored even when the event is skipped; the result still tells whether
			// it differed.
			_properties[propertyName] = value;

			if (IsSilent(type))
				return change;
			if (change || IsForced(type))
				OnPropertyChanged(propertyName);
			return change;
		}

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
		}

		private static bool IsSilent(NotifyType type)
		{
			return type == NotifyType.None || type == NotifyType.WithoutEvent;
		}

		private static bool IsForced(NotifyType type)
		{
			return type == NotifyType.Always || type == NotifyType.Force || type == NotifyType.All
				|| type == NotifyType.RaiseOnEqualityChecks;
		}
	}
}
