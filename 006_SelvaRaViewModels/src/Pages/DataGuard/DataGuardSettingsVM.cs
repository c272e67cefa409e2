using SelvaRa.Library;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using System;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
	/// <summary>
	/// The <see cref="PageContent"/> ViewModel for the Data Guard Security Settings page.
	/// </summary>
	public class DataGuardSettingsVM : PageContent
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataGuardSettingsVM"/> class.
		/// </summary>
		public DataGuardSettingsVM()
			: base(DsResources.Guard_SecuritySettings, PageType.SecuritySettings)
		{
			// The group must exist before the update handler is attached because that handler uses
			// it.
			SecuritySettings = new SecuritySettingsGroup();

			// The page subscribes to config updates here and unsubscribes in Dispose.
			EventBus.DataGuardConfigUpdated += HandleDataGuardUpdated;
		}

		/// <summary>
		/// Handles the event when the Data Guard configuration is updated by updating the security settings reasons.
		/// </summary>
		private void HandleDataGuardUpdated(object sender, System.EventArgs e)
		{
			// A config change from elsewhere refreshes only the reason lists, leaving any unsaved
			// edits in place.
			SecuritySettings.UpdateReasons();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			EventBus.DataGuardConfigUpdated -= HandleDataGuardUpdated;
			SecuritySettings.Dispose();
		}

		/// <summary>
		/// Gets the security settings group containing various configurable security options (Print Reasons, Analyzer Modes, Sample Reject, etc.).
		/// </summary>
		public SecuritySettingsGroup SecuritySettings { get; }

		/// <summary>
		/// Binds the security settings data to the user interface.
		/// </summary>
		protected override void BindDataInternal()
		{
			SecuritySettings.BindData();
		}

		/// <summary>
		/// Determines if there are unsaved changes.
		/// </summary>
		/// <returns>True if there are unsaved changes, otherwise false.</returns>
		public override bool HasUnsavedChanges()
		{
			// Changes that still have errors do not count as unsaved, so leaving the page with
			// invalid edits does not prompt.
			return CanSave;
		}

		/// <summary>
		/// Gets a value indicating whether the save operation can proceed based on the presence of changes and absence of errors in the security settings sub-viewmodels.
		/// </summary>
		private bool CanSave => SecuritySettings.HasChanges && !SecuritySettings.HasErrors;

		/// <summary>
		/// Gets a command that executes the process of saving all unsaved changes.
		/// </summary>
		public ICommand SaveCommand
		{
			get => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
			{
				// Saving is delegated to the group's own command, which applies its own checks as
				// well.
				SecuritySettings.SaveChangesCommand.Execute(null);
			},
			_ => CanSave));
		}

		/// <summary>
		/// Gets a value indicating whether there are unsaved changes to revert.
		/// </summary>
		private bool CanRevert => SecuritySettings.HasChanges;

		/// <summary>
		/// Gets the command that executes the revert operation to discard all unsaved changes.
		/// </summary>
		public ICommand RevertCommand
		{
			get => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
			{
				// Revert stays available even with errors, so invalid edits can always be
				// discarded.
				SecuritySettings.UndoChangesCommand.Execute(null);
			},
			_ => CanRevert));
		}
	}
}
