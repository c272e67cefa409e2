/*
 * Keeps validation errors per property name and reports them through INotifyDataErrorInfo for data
 * binding. Derived classes record errors with one of the SetErrors overloads or with ResetErrors,
 * usually from a property setter because the name defaults to the calling member. Each of these
 * calls stores or removes the entry and raises ErrorsChanged. A property has an entry only while
 * it has at least one error, which HasErrors and PropertiesWithErrors rely on, and a null property
 * name is stored under the empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SelvaRa.Library
{
    public class ValidatedNotifier : Notifier, INotifyDataErrorInfo
    {
        #region Variables

        /// <summary>
        /// Maps each property name to its non-empty list of errors; an empty result removes the key
        /// instead of being stored.
        /// </summary>
        private Dictionary<string, IEnumerable<object>> _validationErrors;

        #endregion

        #region Constructors

        public ValidatedNotifier() {
            _validationErrors = new Dictionary<string, IEnumerable<object>>();
        }

        #endregion

        #region INotifyDataErrorInfo Members

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public virtual bool HasErrors => _validationErrors.Values.Any();
        public virtual System.Collections.Generic.IEnumerable<string> PropertiesWithErrors => _validationErrors.Keys;

        public virtual System.Collections.IEnumerable GetErrors(string propertyName) {
            IEnumerable<object> errors;
            // Returns null when the property has no entry, since TryGetValue leaves the out value
            // at its default.
            _validationErrors.TryGetValue(propertyName ?? string.Empty, out errors);
            return errors;
        }
        #endregion

        #region Methods

        protected virtual void SetErrors(string error, [CallerMemberName] string propertyName = null) {
            // Trim the string first.
            error = error?.Trim();

            // Check for an empty string.
            if (string.IsNullOrEmpty(error)) {
                // The cast picks the string-collection overload, which removes the property's
                // entry.
                SetErrors((IEnumerable<string>)null, propertyName);
            }
            else {
                SetErrors(new[] { error }, propertyName);
            }
        }

        protected virtual void SetErrors(IEnumerable<string> errors, [CallerMemberName] string propertyName = null) {
            // Filter and trim out any null or whitespace strings in the collection.
            errors = errors?.Where(p => !string.IsNullOrWhiteSpace(p))?.ToList();
            propertyName = propertyName ?? string.Empty;

            if (errors == null || !errors.Any()) {
                _validationErrors.Remove(propertyName);
            }
            else {
                _validationErrors[propertyName] = errors;
            }
            this.OnErrorsChanged(propertyName);
        }

        protected virtual void SetErrors(IEnumerable errorObjects, [CallerMemberName] string propertyName = null) {
            // Filter out any null objects in the collection.
            var errors = errorObjects?.Cast<object>()?.Where(p => p != null)?.ToList();
            propertyName = propertyName ?? string.Empty;

            if (errors == null || !errors.Any()) {
                _validationErrors.Remove(propertyName);
            }
            else {
                _validationErrors[propertyName] = errors;
            }

            this.OnErrorsChanged(propertyName);
        }

        protected virtual void ResetErrors([CallerMemberName] string propertyName = null) {
            propertyName = propertyName ?? string.Empty;
            _validationErrors.Remove(propertyName);
            this.OnErrorsChanged(propertyName);
        }

        // reset all the error states
        protected virtual void ClearAllErrors() {
            // The keys are copied first because a dictionary can't be changed while its key
            // collection is being enumerated.
            var revalidatePropertyNames = _validationErrors.Keys.ToList();

            foreach (var propertyName in revalidatePropertyNames) {
                _validationErrors.Remove(propertyName);
            }
        }

        protected void OnErrorsChanged(string propertyName) {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        #endregion
    }
}
