using System.Collections.Generic;

namespace SelvaRa.Objects.Validation
{
    /// <summary>
    /// Contains properties indicating the success or failure of validation on some data.
    /// If the data failed validation, the Errors collection contains the validation errors for that data.
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
        /// Indicates whether the validation was successful.
        /// True if the data was valid, otherwise false.
        /// </summary>
        public bool Result => Errors.Count == 0;

        /// <summary>
        /// If validation was successful, contains no errors, otherwise
        /// contains the validation errors encountered during validation.
        /// </summary>
        public List<string> Errors { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ValidationResult()
        {
            // Starting empty makes Result true until an error is added; assigning null to Errors
            // makes Result throw.
            Errors = new List<string>();
        }
    }

    /// <summary>
    /// Validation result for one imported file, with FileName identifying which file the errors
    /// belong to.
    /// </summary>
    public class ImportValidationResult : ValidationResult
    {
        public string FileName { get; set; }

        public ImportValidationResult() : base()
        {
        }
    }
}
