/*
 * Wraps a Region entity for display. It keeps the entity and its id fixed and copies the name, the
 * site count and the site list into notifying properties. Site view models come from the shared
 * factory.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
	public class RegionVM : Notifier
	{
		GeographyFactory _factory;

		public RegionVM(Region region, GeographyFactory factory)
		{
			Region = region;
			RegionId = region.RegionId;
			_factory = factory;
			Reload(region);
		}

		internal Region Region { get; }

		public int RegionId { get; }

		public string Name { get => GetNotifyProperty<string>(); private set => SetNotifyProperty(value); }

		public int SiteCount { get => GetNotifyProperty<int>(); private set => SetNotifyProperty(value); }

		public IEnumerable<SiteVM> Sites { get => GetNotifyProperty<IEnumerable<SiteVM>>(); private set => SetNotifyProperty(value); }

		public void Reload(Region region)
		{
			Name = region.Description;
			SiteCount = region.Sites.Count;

			// Sites is a deferred query. It is re-run on every enumeration, calls the factory each
			// time and reflects the collection as it is then. SiteCount, by contrast, is fixed
			// when Reload runs.
			Sites = region.Sites.Select(p => _factory.GetSite(p)).OrderBy(p => p.Name);
		}
	}
}
