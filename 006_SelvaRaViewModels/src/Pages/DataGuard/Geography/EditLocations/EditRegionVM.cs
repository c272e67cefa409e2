/*
 * Wraps one Region model so its description can be edited with change notification. Equality and
 * hashing use only the description, so two regions with the same text count as equal.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public class EditRegionVM : Notifier, IEditItem
    {
        public EditRegionVM(Region region)
        {
            Region = region;
        }

        internal Region Region { get; }

        public string Description
        {
            get { return Region.Description; }
            set
            {
                Region.Description = value;
                OnPropertyChanged();
            }
        }

        #region Overrides
        public override bool Equals(object obj)
        {
            var vm = obj as EditRegionVM;
            return vm != null &&
                   Description == vm.Description;
        }

        public override int GetHashCode()
        {
            return 1671328293 +
                   System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Description);
        }
        #endregion
    }
}
