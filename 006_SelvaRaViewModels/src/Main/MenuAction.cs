/*
 * A menu entry that stays visible even without options, because IsVisible is fixed to true instead
 * of depending on options.
 */
using System.Windows.Input;

namespace SelvaRa.ViewModels.Main
{
    public class MenuAction : MenuCategory
    {
        public MenuAction(string label, string identifier, MenuIcon icon, ICommand categoryCommand = null, object commandParameter = null)
            : base(label, identifier, icon, categoryCommand, commandParameter) { }

        public override bool IsVisible => true;
    }
}
