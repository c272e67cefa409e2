/*
 * Wraps a Location entity for display. It keeps the entity and its id fixed and copies the
 * description, the site and the assignment state into notifying properties. Reload can be called
 * again with fresh entity data.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
	public class LocationVM : Notifier
	{
		GeographyFactory _factory;

		public LocationVM(Location location, GeographyFactory factory)
		{
			Location = location;
			LocationId = location.LocationId;
			_factory = factory;
			Reload(location);
		}

		internal Location Location { get; }

		public int LocationId { get; }

		public string Name { get => GetNotifyProperty<string>(); private set => SetNotifyProperty(value); }

		public SiteVM Site { get => GetNotifyProperty<SiteVM>(); private set => SetNotifyProperty(value); }

		public bool IsAssigned { get => GetNotifyProperty<bool>(); private set => SetNotifyProperty(value); }

		public void Reload(Location location)
		{
			Name = location.Description;
			// The site view model comes from the shared factory, so other views can receive the
			// same instance.
			Site = _factory.GetSite(location.Site);
			// This is true when the location has any analyzer history. LocationListVM uses it to
			// refuse deletion.
			IsAssigned = location.AnalyzerHistories.Any();
		}
	}
}
