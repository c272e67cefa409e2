/*
 * A top-level menu entry with a label, tag, icon, an optional command and a list of MenuOption
 * children. Its visibility is derived from the children. addOption wires each child so that any
 * property change on it re-raises IsVisible for bindings.
 */
using SelvaRa.Library;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Main
{
    public class MenuCategory : Notifier
    {
        public MenuCategory(string label, string tag, MenuIcon icon, ICommand categoryCommand = null, object commandParameter = null)
        {
            this.Name = label;
            this.Tag = tag;
            this.Icon = icon;
            this.SelectCategoryCommand = categoryCommand;
            this.CommandParameter = commandParameter;
            this.IsEnabled = true;
            this._options = new ObservableCollection<MenuOption>();
        }
        public string Name { get; }
        public string Tag { get; set; }
        public MenuIcon Icon { get; }

        public ICommand SelectCategoryCommand { get; }
        public object CommandParameter { get; }

        /// <summary>
        /// False for an empty option list.
        /// </summary>
        public bool HasOptions { get => _options.Any(); }
        public IEnumerable<MenuOption> Options { get => this._options; }
        private ObservableCollection<MenuOption> _options;

        public bool IsSelected
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value, NotifyType.Immediate);
        }
        public bool IsEnabled
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value, NotifyType.Immediate);
        }
        public virtual bool IsVisible
        {
            // True only when at least one option is visible, so a category with no options is
            // hidden.
            get => Options.Any(p => p.IsVisible);
        }

        /// <summary>
        /// Options must be added here rather than through the Options collection, because only this
        /// method attaches the handler that keeps IsVisible current.
        /// </summary>
        public void addOption(MenuOption option)
        {
            _options.Add(option);
            option.PropertyChanged += (s, e) =>
            {
                OnPropertyChanged(nameof(IsVisible));
            };
        }
    }
}
