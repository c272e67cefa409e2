/*
 * Turns one value into text; range validation uses it for bounds.
 */
namespace SelvaRa.Library.Data.Format
{
	public interface IFormatter
	{
		string Format(object value);
	}
}
