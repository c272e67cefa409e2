namespace SelvaRa.Library.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format with the current culture.
        /// </summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
