/*
 * Wraps one Location model for editing. Every setter writes straight through to the model and
 * raises a change for that property, with Site and Region reached through the location's chain of
 * references.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public class EditLocationVM : Notifier, IEditItem
    {
        public EditLocationVM(Location location)
        {
            Location = location;
        }

        internal Location Location { get; }

        public string Description
        {
            get { return Location.Description; }
            set
            {
                Location.Description = value;
                OnPropertyChanged();
            }
        }

        public Site Site
        {
            // Null when there is no location.
            get { return Location?.Site; }
            set
            {
                Location.Site = value;
                OnPropertyChanged();
            }
        }

        public Region Region
        {
            // Null when the location or its site is null.
            get { return Site?.Region; }
            set
            {
                // Writes to the Site object itself, so anything else holding that Site sees the
                // new region; the setter needs a non-null site.
                Site.Region = value;
                OnPropertyChanged();
            }
        }

        #region Overrides
        /// <summary>
        /// Two entries with the same description count as equal, whatever their site or region.
        /// </summary>
        public override bool Equals(object obj)
        {
            var vm = obj as EditLocationVM;
            return vm != null &&
                   Description == vm.Description;
        }

        public override int GetHashCode()
        {
            return 1369928374 +
                   System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Description);
        }
        #endregion
    }
}
