namespace SelvaRa.Library.Wpf.Dialogs.Splash
{
	/// <summary>
	/// The splash screen's context: the loading status it shows, and its closing.
	/// </summary>
	public class SplashDialogViewModel : DialogViewModel, ISplashContext
	{
		public SplashDialogViewModel(string title = null) : base(title) { }

		public string Status
		{
			get => GetNotifyProperty<string>();
			set => SetNotifyProperty(value);
		}

		public void SetStatus(string status)
		{
			Status = status;
		}

		public void Close()
		{
			Close(true);
		}
	}
}
