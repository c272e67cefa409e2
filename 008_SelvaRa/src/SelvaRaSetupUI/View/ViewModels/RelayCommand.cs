/*
 * Non-generic shorthand for RelayCommand<object>; the one-argument constructor passes no
 * canExecute predicate.
 */
namespace SelvaRaSetupUI.View.ViewModels
{
	public class RelayCommand : RelayCommand<object>
	{
		public RelayCommand(System.Action<object> execute) : base(execute, null) { }

		public RelayCommand(System.Action<object> execute, System.Predicate<object> canExecute) : base(execute, canExecute) { }
	}
}
