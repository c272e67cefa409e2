namespace SelvaRaSetupUI.Bootstrapper
{
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Represents a condition within a <see cref="Bundle"/>.
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// Creates a new condition
        /// </summary>
        /// <param name="conditions"></param>
        /// <param name="message"></param>
        public Condition(string conditions, string message)
        {
            // Both values are stored unchecked; Bundle.AddCondition is what skips empty
            // conditions.
            this.Conditions = conditions;
            this.Message = message;
        }

        /// <summary>
        /// Gets the bal conditions.
        /// </summary>
        /// <value>
        /// The bal conditions.
        /// </value>
        public string Conditions { get; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; }
    }
}
