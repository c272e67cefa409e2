namespace SelvaRa.Library.Wpf.Dialogs
{
	/// <summary>
	/// The state of one progress bar.
	/// </summary>
	public class ProgressVM : Notifier
	{
		public double CurrentValue
		{
			get => GetNotifyProperty<double>();
			set => SetNotifyProperty(value);
		}

		public double MaxValue
		{
			get => GetNotifyProperty<double>();
			set => SetNotifyProperty(value);
		}

		public bool IsIndeterminate
		{
			get => GetNotifyProperty<bool>();
			set => SetNotifyProperty(value);
		}

		public string Message
		{
			get => GetNotifyProperty<string>();
			set => SetNotifyProperty(value);
		}

		public string ProgressInfo
		{
			get => GetNotifyProperty<string>();
			set => SetNotifyProperty(value);
		}
	}
}
