/*
 * Shows every location as a view model sorted by name, and sends add, edit and delete requests
 * through the dialog event bus and the location data service. A reload fetches all locations, maps
 * each one through the shared factory, then restores the earlier selection by id. Delete is
 * offered only when the base rule allows it and the location is not assigned. A rejected delete
 * shows an error.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
	public class LocationListVM : GeographyListVM<LocationVM>
	{
		public LocationListVM(GeographyFactory factory)
			: base(DsResources.Locations, factory)
		{
		}

		protected override void ReloadGeographyInternal()
		{
			var result = new List<LocationVM>();

			// Request all locations from the database & daisy chain from HVDSDB:
			var locations = LocationDataService.FetchAllHvdsdbLocations();

			foreach (var loc in locations)
			{
				result.Add(_factory.GetLocation(loc));
			}

			// The current selection is captured before Items is replaced so it can be matched by
			// LocationId afterwards. If it no longer exists, or nothing was selected, the first
			// item is chosen, which is null on an empty list.
			var selected = SelectedItem;
			Items = result.OrderBy(p => p.Name).ToList();

			// Reselect the selected item:
			SelectedItem = Items.FirstOrDefault(p => p.LocationId == selected?.LocationId) ?? Items.FirstOrDefault();
		}

		protected override void Add()
		{
			DialogEventBus.EditLocation(this, new Location());
		}

		protected override void Edit()
		{
			// Only the id is carried into the edit request. The dialog locates the real entity by
			// that id.
			DialogEventBus.EditLocation(this, new Location() { LocationId = SelectedItem.LocationId });
		}

		protected override bool CanDelete()
		{
			return base.CanDelete() && !SelectedItem.IsAssigned;
		}

		protected override void Delete()
		{
			if (!CanDelete())
			{
				return;
			}

			if (DialogEventBus.ShowQuestion(this, DsResources.Message_ConfirmDelete, SelectedItem.Name,
				DsResources.btn_Delete, DsResources.btn_Cancel))
			{
				// Delete location from the database:
				if (!LocationDataService.DeleteHvdsdbLocation(SelectedItem.Location, ActiveSettings.Instance.CurrentUser, null))
				{
					DialogEventBus.ShowError(this, DsResources.Error_DeleteItemError);
				}
			}
		}
	}
}
