/*
 * Describes what a button shows and does: content, command with parameter, tooltip, and state
 * flags.
 */
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Controls
{
	public interface IButtonContext
	{
		object Content { get; }
		ICommand Command { get; }
		object CommandParameter { get; }
		string ToolTip { get; }
		bool IsEnabled { get; }
		bool IsVisible { get; }
		bool IsDefault { get; }
		bool IsCancel { get; }
	}
}
