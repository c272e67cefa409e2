/*
 * Shows every region as a view model sorted by name. Add and edit requests go through the dialog
 * event bus, and deletes go to the location data service. A reload fetches all regions, maps each
 * one through the shared factory, then restores the earlier selection by RegionId or falls back to
 * the first item. A region can be deleted only when the base rule allows it and it has no sites. A
 * rejected delete shows an error.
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
	public class RegionListVM : GeographyListVM<RegionVM>
	{
		public RegionListVM(GeographyFactory factory)
			: base(DsResources.Regions, factory)
		{
		}

		protected override void ReloadGeographyInternal()
		{
			var result = new List<RegionVM>();

			// Request all regions from the database & daisy chain from HVDSDB:
			var regions = LocationDataService.FetchAllHvdsdbRegions();

			foreach (var reg in regions)
			{
				result.Add(_factory.GetRegion(reg));
			}

			// The selection is captured before Items is replaced. If the region is gone, or
			// nothing was selected, the first item is chosen, which is null when there are no
			// regions.
			var selected = SelectedItem;
			Items = result.OrderBy(p => p.Name).ToList();

			// Reselect the selected item:
			SelectedItem = Items.FirstOrDefault(p => p.RegionId == selected?.RegionId) ?? Items.FirstOrDefault();
		}

		protected override void Add()
		{
			DialogEventBus.EditRegion(this, new Region());
		}

		protected override void Edit()
		{
			DialogEventBus.EditRegion(this, new Region() { RegionId = SelectedItem.RegionId });
		}

		protected override bool CanDelete()
		{
			// Any region that still has a site blocks deletion. For example, a SiteCount of 1
			// disables delete.
			return base.CanDelete() && SelectedItem.SiteCount == 0;
		}

		protected override void Delete()
		{
			if (!CanDelete())
			{
				return;
			}

			// Display dialog:
			if (DialogEventBus.ShowQuestion(this, DsResources.Message_ConfirmDelete, SelectedItem.Name,
				DsResources.btn_Delete, DsResources.btn_Cancel))
			{
				// Delete region from database:
				if (!LocationDataService.DeleteHvdsdbRegion(SelectedItem.Region, ActiveSettings.Instance.CurrentUser, null))
				{
					DialogEventBus.ShowError(this, DsResources.Error_DeleteItemError);
				}
			}
		}
	}
}
