/*
 * Wraps a Site entity for display. It keeps the entity and its id fixed and copies the name, the
 * parent region, the location count and the location list into notifying properties. The region
 * and location view models come from the shared factory.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
	public class SiteVM : Notifier
	{
		GeographyFactory _factory;

		public SiteVM(Site site, GeographyFactory factory)
		{
			Site = site;
			SiteId = site.SiteId;
			_factory = factory;
			Reload(site);
		}

		internal Site Site { get; }

		public int SiteId { get; }

		public string Name { get => GetNotifyProperty<string>(); private set => SetNotifyProperty(value); }

		public RegionVM Region { get => GetNotifyProperty<RegionVM>(); private set => SetNotifyProperty(value); }

		public int LocationCount { get => GetNotifyProperty<int>(); private set => SetNotifyProperty(value); }

		public IEnumerable<LocationVM> Locations { get => GetNotifyProperty<IEnumerable<LocationVM>>(); private set => SetNotifyProperty(value); }

		public void Reload(Site site)
		{
			Name = site.Description;
			Region = _factory.GetRegion(site.Region);
			LocationCount = site.Locations.Count;

			// Locations is a deferred query. Each enumeration calls the factory again and sorts
			// the collection as it is at that moment. LocationCount keeps the value it had when
			// Reload ran.
			Locations = site.Locations.Select(p => _factory.GetLocation(p)).OrderBy(p => p.Name);
		}
	}
}
