/*
 * Wraps one Site model for editing. The description and region setters write straight to the model
 * and raise a change notification.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public class EditSiteVM : Notifier, IEditItem
    {
        public EditSiteVM(Site site)
        {
            Site = site;
        }

        internal Site Site { get; }

        public string Description
        {
            get { return Site.Description; }
            set
            {
                Site.Description = value;
                OnPropertyChanged();
            }
        }

        public Region Region
        {
            get { return Site.Region; }
            set
            {
                Site.Region = value;
                OnPropertyChanged();
            }
        }

        #region Overrides
        /// <summary>
        /// Equality and hashing use only the description, so sites with the same text in different
        /// regions count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var vm = obj as EditSiteVM;
            return vm != null &&
                   Description == vm.Description;
        }

        public override int GetHashCode()
        {
            return -891571554 +
                   System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Description);
        }
        #endregion
    }
}
