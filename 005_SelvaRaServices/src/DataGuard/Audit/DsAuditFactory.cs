/*
 * Turns one Entity Framework change-tracker entry into audit records, and the entry's state picks
 * the path. Added and Deleted entries give one record each, Modified entries go through the edit
 * path, and Unchanged entries give none. Subclasses supply the event type and the text through
 * abstract hooks. The base class reads original and current values from the entry and filters them
 * through the overridable HasChanges. EditPropertyDetails carries one property's labels and
 * stringified values into AuditUtil.FormatChanges.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;
using SelvaRa.Services.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;

namespace SelvaRa.Services.DataGuard.Audit
{
    public abstract class DsAuditFactory<T>
        where T:ObjectBase
    {
        protected abstract AddDetails GetAddDetails(T entity);

        protected abstract EditDetails GetEditDetails(T entity);

        protected abstract EditPropertyDetails GetEditPropertyDetails(T entity, string propertyName, object oldValue, object newValue);

        protected abstract string GetDeleteDetails(T entity);

        protected abstract DsAuditEvent GetAddEvent();

        protected abstract DsAuditEvent GetEditEvent();

        protected abstract DsAuditEvent GetDeleteEvent();

        /// <summary>
        /// The result may be empty. One timestamp value, or the current local time when none is
        /// passed, goes to every record built by this call.
        /// </summary>
        public virtual IEnumerable<AppAudit> GetAudits(DbEntityEntry<T> entry, User signer, string comments, DateTimeOffset? timestamp = null)
        {
            timestamp = timestamp ?? DateTimeOffset.Now;

            var audits = new List<AppAudit>();

            switch (entry.State)
            {
                // A detached entry is not tracked, so it has no original values to compare.
                case System.Data.Entity.EntityState.Detached:
                    throw new InvalidOperationException("Cannot get changes on detached object");
                case System.Data.Entity.EntityState.Unchanged:
                    break;
                case System.Data.Entity.EntityState.Added:
                    var audit = GetAddAudit(entry, signer, comments, timestamp);
                    audits.Add(audit);
                    break;
                case System.Data.Entity.EntityState.Deleted:
                    audit = GetDeleteAudit(entry, signer, comments, timestamp);
                    audits.Add(audit);
                    break;
                case System.Data.Entity.EntityState.Modified:
                    var editAudits = GetEditAudits(entry, signer, comments, timestamp);
                    audits.AddRange(editAudits);
                    break;
                default:
                    throw new InvalidOperationException("Unknown entity state");
            }

            return audits;
        }

        /// <summary>
        /// An add has no old side, so null fills the old-value position and the subclass's
        /// NewValueText fills the new one.
        /// </summary>
        protected virtual AppAudit GetAddAudit(DbEntityEntry<T> entry, User signer, string comments, DateTimeOffset? timestamp)
        {
            var eventType = GetAddEvent();
            var props = GetAddDetails(entry.Entity);

            return DsAuditTrail.Create(eventType, signer, props.Details, null, props.NewValueText, comments, timestamp);
        }

        /// <summary>
        /// Starts from the subclass's summary text. When ShowPropertyChanges is set, the old and
        /// new text from GetEditDetails is replaced by a per-property diff read from the entry.
        /// </summary>
        protected virtual IEnumerable<AppAudit> GetEditAudits(DbEntityEntry<T> entry, User signer, string comments, DateTimeOffset? timestamp)
        {
            var eventType = GetEditEvent();
            var editDetails = GetEditDetails(entry.Entity);
            var details = editDetails.Details;
            var oldValueText = editDetails.OldValue;
            var newValueText = editDetails.NewValue;
            bool showChanges = editDetails?.ShowPropertyChanges ?? false;

            if (showChanges)
            {
                // Get the property changes
                var changes = new List<EditPropertyDetails>();

                // A property is listed only if HasChanges says it changed and the subclass returns
                // non-null details, so returning null from GetEditPropertyDetails hides that
                // property.
                foreach (var propertyName in entry.CurrentValues.PropertyNames)
                {
                    var oldValue = entry.OriginalValues[propertyName];
                    var newValue = entry.CurrentValues[propertyName];

                    if (HasChanges(entry, propertyName, oldValue, newValue))
                    {
                        var propDetails = GetEditPropertyDetails(entry.Entity, propertyName, oldValue, newValue);
                        if (propDetails != null)
                        {
                            changes.Add(propDetails);
                        }
                    }
                }

                // Take our list and turn it into old/new text
                (oldValueText, newValueText) = AuditUtil.FormatChanges(changes);
            }

            // One record is produced even when no property passed the filter.
            var audit = DsAuditTrail.Create(eventType,signer, details,oldValueText, newValueText, comments, timestamp);
            return new List<AppAudit>{audit};
        }

        /// <summary>
        /// Static object.Equals treats two nulls as equal and compares boxed values by value: boxed
        /// ints 5 and 5 are unchanged, while null and 0 differ.
        /// </summary>
        protected virtual bool HasChanges(DbEntityEntry<T> entry, string propertyName, object oldValue, object newValue)
        {
            return !Equals(newValue, oldValue);
        }

        /// <summary>
        /// A delete record carries no old or new text, only the subclass's detail string.
        /// </summary>
        protected virtual AppAudit GetDeleteAudit(DbEntityEntry<T> entry, User signer, string comments, DateTimeOffset? timestamp)
        {
            var eventType = GetDeleteEvent();
            var details = GetDeleteDetails(entry.Entity);

            return DsAuditTrail.Create(eventType, signer, details, null, null, comments, timestamp);
        }
    }

    /// <summary>
    /// Each side has its own label, so a subclass can name the old and new sides differently.
    /// </summary>
    public class EditPropertyDetails
    {
        public EditPropertyDetails(string displayProperty, object oldValueText, object newValueText)
            : this(displayProperty, displayProperty, oldValueText, newValueText)
        {
            
        }
        public EditPropertyDetails(string oldValueLabel, string newValueLabel, object oldValueText, object newValueText)
        {
            NewPropertyLabel = newValueLabel;
            OldPropertyLabel = oldValueLabel;
            OldValue = ConvertValue(oldValueText);
            NewValue = ConvertValue(newValueText);
        }

        public string NewPropertyLabel { get; }

        public string OldPropertyLabel { get; }

        public string OldValue { get; }
        public string NewValue { get; }
        public bool HideLabelIfNoValue { get; set; }
        public bool HideValues { get; set; }

        /// <summary>
        /// A bool goes through StringFormat.YesNo with a "---" argument. Null stays null, so an
        /// absent side differs from an empty string. Anything else uses its ToString.
        /// </summary>
        private string ConvertValue(object value)
        {
            switch (value)
            {
                case bool b:
                    return StringFormat.YesNo(b, "---");
                case null:
                    return null;
                default:
                    return value.ToString();
            }
        }
    }
}
