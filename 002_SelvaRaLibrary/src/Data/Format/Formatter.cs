/*
 * Formats one value through a composite format string, defaulting to "{0}" when none is given.
 */
namespace SelvaRa.Library.Data.Format
{
	public class Formatter : IFormatter
	{
		private string _formatString;

		public Formatter(string formatString)
		{
			_formatString = formatString ?? "{0}";
		}

		public string Format(object value)
		{
			return string.Format(_formatString, value);
		}
	}
}
