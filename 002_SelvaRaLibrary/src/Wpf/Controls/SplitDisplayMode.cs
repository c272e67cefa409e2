/*
 * Chooses between a split layout and one of four single positions.
 */
namespace SelvaRa.Library.Wpf.Controls
{
	public enum SplitDisplayMode
	{
		Split,
		Top, 
		Bottom,
		Right,
		Left
	}
}
