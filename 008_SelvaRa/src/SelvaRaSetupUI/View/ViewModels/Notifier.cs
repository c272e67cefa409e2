/*
 * Gives view models change notification for two kinds of property. Dictionary-backed properties
 * are read and written through GetNotifyProperty and SetNotifyProperty. Field-backed properties
 * are written through SetField. Both paths raise PropertyChanged via OnPropertyChanged, and the
 * property name comes from the calling member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SelvaRaSetupUI.View.ViewModels
{
    public class Notifier : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds property values keyed by property name; a name never set reads back as default(T).
        /// </summary>
        private Dictionary<string, object> _properties;

        public event PropertyChangedEventHandler PropertyChanged;

        public Notifier()
        {
            _properties = new Dictionary<string, object>();
        }


        protected T GetNotifyProperty<T>([CallerMemberName] string propertyName = "")
        {
            if (!_properties.TryGetValue(propertyName, out object value))
                value = default(T);

            return (T)value;
        }

        protected bool SetNotifyProperty<T>(T value, NotifyType type = NotifyType.Auto, [CallerMemberName] string propertyName = "")
        {
            // A first write to a name always counts as a change.
            bool change = true;
            if (_properties.TryGetValue(propertyName, out object obj))
            {
                if (obj == null && value != null)
                    change = true;
                else
                    change = !EqualityComparer<T>.Default.Equals((T)obj, value);
            }

            // Stores the value even when it is unchanged or notification is off.
            _properties[propertyName] = value;

            // None stores silently yet still returns whether the value differed.
            if (type != NotifyType.None)
            {
                if (change || type == NotifyType.Force)
                {
                    OnPropertyChanged(propertyName);
                }
            }

            return change;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetField<T>(ref T field, T value, NotifyType type = NotifyType.Auto, [CallerMemberName] string propertyName = "")
        {
            bool change = !EqualityComparer<T>.Default.Equals(field, value);

            // Only Force alters behaviour here; an unchanged value with Auto or None leaves the
            // field as it is and raises nothing.
            if (change || type == NotifyType.Force)
            {
                field = value;

                OnPropertyChanged(propertyName);
            }

            return change;
        }


        protected enum NotifyType
        {
            None = 0,
            Auto = 1,
            Force = 2,
        }
    }
}
