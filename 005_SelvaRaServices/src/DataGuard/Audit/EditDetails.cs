namespace SelvaRa.Services.DataGuard.Audit
{
    /// <summary>
    /// Simple details class for holding the additional details on an edit operation.
    /// </summary>
    public class EditDetails
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditDetails" /> class.
        /// </summary>
        /// <param name="details">The details.</param>
        /// <param name="showPropertyDetails">if set to <c>true</c> [show property details].</param>
        public EditDetails(string details, bool showPropertyDetails = true)
        {
            // Leaving OldValue and NewValue unset means this form relies on per-property changes
            // for the values, not on a single old and new pair.
            Details = details;
            ShowPropertyChanges = showPropertyDetails;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditDetails" /> class.
        /// </summary>
        /// <param name="details">The details.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        public EditDetails(string details, string oldValue, string newValue)
        {
            // This form records one whole old and new pair directly, so per-property changes are
            // switched off in order not to show the values twice.
            ShowPropertyChanges = false;
            Details = details;
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Gets the details.
        /// </summary>
        /// <value>The details.</value>
        public string Details { get; }

        /// <summary>
        /// Gets a value indicating whether [show property changes].
        /// </summary>
        /// <value><c>true</c> if [show property changes]; otherwise, <c>false</c>.</value>
        public bool ShowPropertyChanges { get; }

        /// <summary>
        /// Gets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public string OldValue { get; }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public string NewValue { get; }
    }
}
