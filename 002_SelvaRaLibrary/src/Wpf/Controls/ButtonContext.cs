/*
 * Describes a button for data binding: its content, its command and command parameter, and its
 * tooltip, enabled, visible, default and cancel flags. Every value is read and written through the
 * base class's GetNotifyProperty and SetNotifyProperty helpers. The constructor only sets the
 * content, command and parameter, and turns IsEnabled and IsVisible on. ToolTip, IsDefault and
 * IsCancel are left unset.
 */
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Controls
{
	public class ButtonContext : Notifier, IButtonContext
	{
		public ButtonContext(string content, ICommand command, object commandParameter = null)
		{
			Content = content;
			Command = command;
			CommandParameter = commandParameter;
			IsEnabled = true;
			IsVisible = true;
		}

		public object Content
		{
			get => GetNotifyProperty<object>();
			set => SetNotifyProperty(value);
		}

		public ICommand Command
		{
			get => GetNotifyProperty<ICommand>();
			set => SetNotifyProperty(value);
		}

		public object CommandParameter
		{
			get => GetNotifyProperty<object>();
			set => SetNotifyProperty(value);
		}

		public virtual string ToolTip
		{
			get => GetNotifyProperty<string>();
			set => SetNotifyProperty(value);
		}

		public virtual bool IsEnabled
		{
			get => GetNotifyProperty<bool>();
			set => SetNotifyProperty(value);
		}

		public virtual bool IsVisible
		{
			get => GetNotifyProperty<bool>();
			set => SetNotifyProperty(value);
		}

		public virtual bool IsDefault
		{
			get => GetNotifyProperty<bool>();
			set => SetNotifyProperty(value);
		}

		public virtual bool IsCancel
		{
			get => GetNotifyProperty<bool>();
			set => SetNotifyProperty(value);
		}
	}
}
