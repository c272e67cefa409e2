/*
 * Dialog for editing a filter that works on a copy made with Copy(), so the dialog itself leaves
 * the passed-in filter unchanged. Accept is allowed only while the copy reports no errors.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class FilterDialogVM : DialogViewModel
    {
        public IFilterItem Filter { get; }

        private IFilterItem _originalFilter;

        public FilterDialogVM(IFilterItem filter) : base(DsResources.Filters)
        {
            _originalFilter = filter;
            Filter = _originalFilter.Copy();

            this.AddStandardButtons(showAccept: true, showCancel: true);
        }

        public override bool CanAccept()
        {
            return !Filter.HasErrors;
        }

        protected override void OnAccept()
        {
            // Checks validity again here, so an accept request is ignored while the copy still has
            // errors.
            if (CanAccept())
            {
                base.OnAccept();
            }
        }
    }
}
