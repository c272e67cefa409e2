namespace SelvaRa.Library.Logging
{
    /// <summary>
    /// A class to store the format string and arguments to be formatted
    /// before being added to the log.
    /// </summary>
    public class FormatString
    {
        #region Constructor/Destructor

        /// <summary>
        /// Holds the format and its arguments so that formatting can wait until the entry is turned
        /// into text.
        /// </summary>
        public FormatString(string format, params object[] formatArgs)
        {
            Format = format;
            Args = formatArgs;
        }

        #endregion Constructor/Destructor

        #region Properties

        public string Format { get; }
        public object[] Args { get; }

        #endregion  Properties

        /// <summary>
        /// Formatting is deferred to this call, so a bad format throws here, not where the entry
        /// was logged.
        /// </summary>
        public override string ToString()
        {
            // A null argument array is replaced with an empty one so that a format with no
            // placeholders still works.
            return string.Format(Format, Args ?? new object[0]);
        }
    }
}
