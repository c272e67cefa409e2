using System;

namespace SelvaRa.Services.Sql
{
    /// <summary>
    /// CUSTOM EXCEPTION FOR DETECTING DATA INTEGRITY ISSUES
    /// </summary>
    public class DataIntegrityException : Exception
    {
        /// <summary>
        /// The message defaults to null, so the exception can be thrown without any text.
        /// </summary>
        public DataIntegrityException(string message = null) : base(message) { }
    }
}
