/*
 * Shows every site as a view model sorted by name. Add, edit and delete go through the dialog
 * event bus and the location data service. A reload fetches all sites, maps each one through the
 * shared factory, then reselects the earlier site by SiteId or falls back to the first. A site can
 * be deleted only when the base rule allows it and it holds no locations. A rejected delete shows
 * an error.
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
	public class SiteListVM : GeographyListVM<SiteVM>
	{
		public SiteListVM(GeographyFactory factory)
			: base(DsResources.Sites, factory)
		{
			_factory = factory;
		}

		protected override void ReloadGeographyInternal()
		{
			var result = new List<SiteVM>();

			// Request all sites from the database & daisy chain from HVDSDB:
			var sites = LocationDataService.FetchAllHvdsdbSites();

			foreach (var site in sites)
			{
				result.Add(_factory.GetSite(site));
			}

			// The selection is taken before Items changes. A missing or null earlier selection
			// falls back to the first site, or null when the list is empty.
			var selected = SelectedItem;
			Items = result.OrderBy(p => p.Name).ToList();

			// Reselect the selected item:
			SelectedItem = Items.FirstOrDefault(p => p.SiteId == selected?.SiteId) ?? Items.FirstOrDefault();
		}

		protected override void Add()
		{
			DialogEventBus.EditSite(this, new Site());
		}

		protected override void Edit()
		{
			DialogEventBus.EditSite(this, new Site() { SiteId = SelectedItem.SiteId });
		}

		protected override bool CanDelete()
		{
			// A site with even one location cannot be deleted.
			return base.CanDelete() && SelectedItem.LocationCount == 0;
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
				// Delete site from the database:
				if (!LocationDataService.DeleteHvdsdbSite(SelectedItem.Site, ActiveSettings.Instance.CurrentUser, null))
				{
					DialogEventBus.ShowError(this, DsResources.Error_DeleteItemError);
				}
			}
		}
	}
}
