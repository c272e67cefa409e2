/*
 * A single entry under a MenuCategory, carrying a label, tag, command and optional parameter, plus
 * the notifying ToolTip, IsVisible, IsEnabled and HideDisabled properties. It starts visible and
 * enabled, with HideDisabled off. The parent category listens to every property change, so
 * toggling IsVisible here updates the category's visibility.
 */
using SelvaRa.Library;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Main
{
    public class MenuOption : Notifier
    {
        public MenuOption(string label, string tag, ICommand command, object commandParameter = null)
        {
            this.Label = label;
            this.SelectOptionCommand = command;
            this.CommandParameter = commandParameter;
            this.Tag = tag;

            this.IsVisible = true;
            this.IsEnabled = true;
            this.HideDisabled = false;
        }

        public string Label { get; }
        public ICommand SelectOptionCommand { get; }
        public object CommandParameter { get; }
        /// <summary>
        /// Unlike the properties below, Tag raises no change notification.
        /// </summary>
        public string Tag { get; set; }

        public virtual string ToolTip
        {
            get => GetNotifyProperty<string>();
            set => SetNotifyProperty(value, NotifyType.Immediate);
        }
        /// <summary>
        /// Read by MenuCategory.IsVisible; setting it to false on every option hides the category.
        /// </summary>
        public virtual bool IsVisible
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value, NotifyType.Immediate);
        }
        public virtual bool IsEnabled
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value, NotifyType.Immediate);
        }
        public virtual bool HideDisabled
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value, NotifyType.Immediate);
        }
    }
}
