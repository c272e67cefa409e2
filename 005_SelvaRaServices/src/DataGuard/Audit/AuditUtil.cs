using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Localization;

namespace SelvaRa.Services.DataGuard.Audit
{
    /// <summary>
    /// Shared helpers that turn property changes into the multi-line before and after texts of an
    /// audit entry.
    /// </summary>
    internal static class AuditUtil
    {
        /// <summary>
        /// Formats a set of changes into strings that can be used to create the 
        /// <see cref="AppAudit.OldValueText"/> and <see cref="AppAudit.NewValueText"/> fields.
        /// </summary>
        /// <param name="changes">The changes to format.</param>
        /// <returns></returns>
        public static (string OldValueText, string NewValueText) FormatChanges(params EditPropertyDetails[] changes)
        {
            // The cast makes the call go to the IEnumerable overload below rather than back to
            // this params overload.
            return FormatChanges((IEnumerable<EditPropertyDetails>) changes);
        }

        /// <summary>
        /// Formats a set of changes into strings that can be used to create the 
        /// <see cref="AppAudit.OldValueText"/> and <see cref="AppAudit.NewValueText"/> fields.
        /// </summary>
        /// <param name="changes">The changes to format.</param>
        /// <returns></returns>
        public static (string OldValueText, string NewValueText) FormatChanges(IEnumerable<EditPropertyDetails> changes)
        {
            // The changes are enumerated twice, once for each side. A lazily built sequence is
            // therefore evaluated twice.
            string oldValueText = CombineProperties(changes.Select(p => FormatOldValue(p)));
            string newValueText = CombineProperties(changes.Select(p => FormatNewValue(p)));

            return (oldValueText, newValueText);
        }

        /// <summary>
        /// Attaches a label to a value.
        /// </summary>
        /// <param name="label">The label to add.</param>
        /// <param name="value">The value to add the label to.</param>
        /// <param name="hideLabelIfNoValue">
        /// A flag specifying whether to hide the <paramref name="label"/> if there is no <paramref name="value"/>.
        /// </param>
        /// <param name="hideValue">
        ///  A flag specifying whether to hide the <paramref name="value"/> text.
        /// </param>
        /// <returns></returns>
        public static string AttachLabel(string label, string value, bool hideLabelIfNoValue = false, bool hideValue = false)
        {
            bool hasLabel = !string.IsNullOrWhiteSpace(label);
            bool hasValue = !string.IsNullOrWhiteSpace(value);

            string labelText = string.Empty;

            // With hideLabelIfNoValue set, a blank or whitespace value gets no label, so that line
            // becomes empty instead of a bare label.
            if (!hideLabelIfNoValue || hasValue)
            {
                if (hasLabel)
                {
                    labelText = string.Format(DsResources.LabelFormat, label) + " ";
                }
            }

            // hideValue keeps the label but drops the value, so the audit shows that a field
            // changed without showing its contents.
            string valueText = hideValue ? string.Empty : value;

            return labelText + valueText;
        }

        /// <summary>
        /// Combines a list of properties into a single string using line breaks.
        /// </summary>
        /// <param name="properties">The properties being combined.</param>
        /// <returns></returns>
        public static string CombineProperties(IEnumerable<string> properties)
        {
            return string.Join(Environment.NewLine, properties);
        }

        private static string FormatOldValue(EditPropertyDetails property)
        {
            return AttachLabel(property.OldPropertyLabel, property.OldValue, property.HideLabelIfNoValue, property.HideValues);
        }

        private static string FormatNewValue(EditPropertyDetails property)
        {
            return AttachLabel(property.NewPropertyLabel, property.NewValue, property.HideLabelIfNoValue, property.HideValues);
        }
    }
}
