/*
 * Dialog model for editing regions, sites, locations and analyzers together. One data service
 * context is opened and shared through a single edit store by four tab contexts. A tab can veto
 * being left, and Edit switches to the tab that matches an entity and either starts a new item or
 * selects and edits the existing one. Save is enabled only when no tab has errors or unapplied
 * edits and at least one tab has applied changes. A failed save reloads the tabs and lists each
 * flagged problem. The service is disposed when the dialog closes.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
	public class ManageLocationsDialogVM : DialogViewModel
	{
		/// <summary>
		/// The context stays open for the dialog's whole lifetime and is released in OnClosed.
		/// </summary>
		private LocationDataService _locationService;
		private GeographyEditStore _store;
		private List<TabContext> _tabs;

		// ------------------------------------ CONSTRUCTORS -----------------------------------

		public ManageLocationsDialogVM()
			: base()
		{
			// Set variables:
			Title = DsResources.ManageLocations;

			// Load the location data:
			_locationService = new LocationDataService(DataSourceType.HvdsDb);
			_locationService.OpenContext();

			_store = new GeographyEditStore(_locationService);
			// The store is initialized before it is handed to the four tab contexts below, and all
			// of them share it.
			_store.Initialize();

			// Tabs:
			RegionsTab = new RegionTabContext(_store);
			SitesTab = new SiteTabContext(_store);
			LocationsTab = new LocationTabContext(_store);
			// The analyzers tab starts selected, so the dialog opens on it.
			AnalyzersTab = new AnalyzerTabContext(_store) { IsSelected = true };

			_tabs = new List<TabContext>()
			{
				RegionsTab,
				SitesTab,
				LocationsTab,
				AnalyzersTab
			};

			foreach (var tab in _tabs)
			{
				// Subscribe to the selection events on each tab:
				tab.TabSelectionRequested += HandleTabSelectionRequested;
			}

			// Buttons:
			AddStandardButtons(showAccept: true, showCancel: true, showOther: false,
				acceptText: DsResources.btn_Save, cancelText: null, otherText: null);
		}

		// ------------------------------------ PROPERTIES -------------------------------------

		// ------------------------------------- PUBLIC ----------------------------------------

		#region Public View Properties

		public RegionTabContext RegionsTab { get; }

		public SiteTabContext SitesTab { get; }

		public LocationTabContext LocationsTab { get; }

		public AnalyzerTabContext AnalyzersTab { get; }

		#endregion

		// ------------------------------------- PRIVATE ---------------------------------------

		#region Private Event Handlers

		private void HandleTabSelectionRequested(object sender, TabContext.TabSelectionEventArgs e)
		{
			// The tab still marked selected is the one the user is leaving. The request is
			// cancelled only when a different tab asks and the active tab refuses CanDeselect. A
			// tab that asks for itself, or a request made when no tab is selected, always passes.
			var active = _tabs.FirstOrDefault(p => p.IsSelected);
			if (sender != active && active != null && !active.CanDeselect())
			{
				e.Cancel = true;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Every tab is cleared first, so exactly one tab is selected after the matching branch
		/// runs. An item of any other type leaves all four tabs deselected. A new item runs the
		/// tab's NewCommand. Otherwise the row is found by id and EditCommand runs on it. If no row
		/// matches, SelectedItem is null when EditCommand executes.
		/// </summary>
		public void Edit(SelvaRa.Objects.Data.ObjectBase item)
		{
			// Disable existing:
			RegionsTab.IsSelected = false;
			SitesTab.IsSelected = false;
			LocationsTab.IsSelected = false;
			AnalyzersTab.IsSelected = false;

			if (item is Objects.Data.Analyzer)
			{
				// Select the analyzers tab:
				AnalyzersTab.IsSelected = true;

				// Check if this is supposed to be new:
				if (item.IsNew)
				{
					AnalyzersTab.NewCommand.Execute(null);
				}
				else
				{
					AnalyzersTab.SelectedItem = AnalyzersTab.Items.FirstOrDefault(p => p.Analyzer.AnalyzerId == ((Objects.Data.Analyzer)item).AnalyzerId);
					AnalyzersTab.EditCommand.Execute(null);
				}
			}
			else if (item is Objects.Data.Location)
			{
				// Select the locations tab:
				LocationsTab.IsSelected = true;

				// Check if this is supposed to be new:
				if (item.IsNew)
				{
					LocationsTab.NewCommand.Execute(null);
				}
				else
				{
					LocationsTab.SelectedItem = LocationsTab.Items.FirstOrDefault(p => p.Location.LocationId == ((Objects.Data.Location)item).LocationId);
					LocationsTab.EditCommand.Execute(null);
				}
			}
			else if (item is Objects.Data.Site)
			{
				// Select the sites tab:
				SitesTab.IsSelected = true;

				// Check if this is supposed to be new:
				if (item.IsNew)
				{
					SitesTab.NewCommand.Execute(null);
				}
				else
				{
					SitesTab.SelectedItem = SitesTab.Items.FirstOrDefault(p => p.Site.SiteId == ((Objects.Data.Site)item).SiteId);
					SitesTab.EditCommand.Execute(null);
				}
			}
			else if (item is Objects.Data.Region)
			{
				// Select the regions tab:
				RegionsTab.IsSelected = true;

				// Check if this is supposed to be new:
				if (item.IsNew)
				{
					RegionsTab.NewCommand.Execute(null);
				}
				else
				{
					RegionsTab.SelectedItem = RegionsTab.Items.FirstOrDefault(p => p.Region.RegionId == ((Objects.Data.Region)item).RegionId);
					RegionsTab.EditCommand.Execute(null);
				}
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Specify whether the dialog can be accepted (and therefore accept() is called when the OK button is pressed).
		/// </summary>
		public override bool CanAccept()
		{
			// Saving needs three things: no tab reports errors, no tab holds edits that are not
			// yet applied, and at least one tab has applied changes. For example, one applied site
			// change while the locations tab is still mid-edit keeps Save disabled.
			var hasErrors = RegionsTab.HasErrors || SitesTab.HasErrors || LocationsTab.HasErrors || AnalyzersTab.HasErrors;
			var hasPendingChanges = RegionsTab.HasPendingChanges() || SitesTab.HasPendingChanges() || LocationsTab.HasPendingChanges() || AnalyzersTab.HasPendingChanges();
			var hasChanges = RegionsTab.HasAppliedChanges || SitesTab.HasAppliedChanges || LocationsTab.HasAppliedChanges || AnalyzersTab.HasAppliedChanges;
			return !hasErrors && !hasPendingChanges && hasChanges;
		}

		/// <summary>
		/// Accepts the dialog.
		/// </summary>
		protected override void OnAccept()
		{
			// Save the changes:
			var result = _store.Save(ActiveSettings.Instance.CurrentUser, null);
			// SaveGeoResult is used as a set of flags. Success is tested by equality and the
			// failure kinds by HasFlag, so several can be reported at once.
			if (result != LocationDataService.SaveGeoResult.Success)
			{
				string msg;
				// A SaveError flag wins: only the generic message is shown and the tabs are not
				// reloaded.
				if (result.HasFlag(LocationDataService.SaveGeoResult.SaveError))
				{
					msg = DsResources.Error_UnexpectedSaveError;
				}
				else
				{
					// Reload from database (reseed tables):
					_store.Refresh();
					// After the store is refreshed, each tab rebuilds its list from it.
					RegionsTab.ReloadList();
					SitesTab.ReloadList();
					LocationsTab.ReloadList();
					AnalyzersTab.ReloadList();

					// Each set flag adds one line, in a fixed order. For example,
					// DuplicateSiteName together with DuplicateRegionName gives two lines under
					// the heading.
					var errors = new List<string>();
					if (result.HasFlag(LocationDataService.SaveGeoResult.TooManyAnalyzers))
					{
						errors.Add(DsResources.Error_NumberOfAnalyzersExceeded);
					}

					if (result.HasFlag(LocationDataService.SaveGeoResult.DuplicateAnalyzerID))
					{
						errors.Add(DsResources.Error_DuplicateAnalyzersFound);
					}

					if (result.HasFlag(LocationDataService.SaveGeoResult.DuplicateLocationName))
					{
						errors.Add(DsResources.Error_DuplicateLocationsFound);
					}

					if (result.HasFlag(LocationDataService.SaveGeoResult.DuplicateSiteName))
					{
						errors.Add(DsResources.Error_DuplicateSitesFound);
					}

					if (result.HasFlag(LocationDataService.SaveGeoResult.DuplicateRegionName))
					{
						errors.Add(DsResources.Error_DuplicateRegionsFound);
					}

					// A blank line separates the heading from the list. With no recognised flag,
					// only the heading and the blank line remain.
					msg = DsResources.Error_UnableToSaveChanges + "\n\n" + string.Join("\n", errors);
				}

				// On any failure the method returns before base.OnAccept, so the accept is not
				// completed.
				DialogEventBus.ShowError(this, msg);
				return;
			}

			base.OnAccept();
		}

		/// <summary>
		/// Called when the DialogBase has closed.
		/// </summary>
		public override void OnClosed(bool? result)
		{
			base.OnClosed(result);
			// The service opened in the constructor is released here, after the base close
			// handling.
			_locationService?.Dispose();
		}

		#endregion
	}
}
