/*
 * A command that callers can signal when its ability to run may have changed.
 */
namespace SelvaRa.Library
{
	public interface IRequeryableCommand
	{
		void SignalCanExecuteChanged();
	}
}
