/*
 * Carries a dialog view model as Context to whichever handler displays it.
 */
using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.ViewModels.Events
{
    public class DialogVMEventArgs : DialogEventArgs
    {
        public DialogVMEventArgs(DialogViewModel vm) : base(true)
        {
            Context = vm;
        }

        public DialogViewModel Context { get; }
    }
}
