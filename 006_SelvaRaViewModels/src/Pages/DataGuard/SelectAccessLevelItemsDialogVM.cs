/*
 * Shows a dialog where a user's access-level items, such as regions, sites, locations or
 * analyzers, are picked from a list. A UserAccessLevelService built for the user supplies the
 * options and the currently chosen ids. On accept, the selected ids are handed back to that same
 * service. The header text follows the user's access level type.
 */
using SelvaRa.Library;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.Services.DataGuard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class SelectAccessLevelItemsDialogVM : DialogViewModel
    {
        private User _user;
        private UserAccessLevelService _accessLevelService;

        public SelectAccessLevelItemsDialogVM(User user) : base(DsResources.Caption_SelectAccessLevelItems)
        {
            _user = user;

            // One service instance serves both loading in PopulateItems and saving in OnAccept, so
            // both work against the same user.
            _accessLevelService = new UserAccessLevelService(_user);

            ItemsSelector = new ListSelector<int>();

            // GetHeader throws for any other access level type, so the dialog cannot be
            // constructed for such a user.
            Header = GetHeader();

            PopulateItems();

            AddStandardButtons();
        }


        #region Properties
        public string Header { get; }

        public ListSelector<int> ItemsSelector { get; }
        #endregion

        protected override void OnAccept()
        {
            var selectedOptions = ItemsSelector.SelectedItems.Select(p => p.Value).ToList();
            // Only the ids of the selected items are passed on. The descriptions are used for
            // display alone.
            _accessLevelService.SetSelectedOptions(selectedOptions);

            base.OnAccept();
        }

        private void PopulateItems()
        {
            IEnumerable<SelectableItem<int>> items = _accessLevelService.GetAccessTypeOptions().Select(p => new SelectableItem<int>(p.Id, p.Description));

            ItemsSelector.ClearAll();
            ItemsSelector.AddRange(items);
            // The selector is cleared and filled before the stored ids are applied, so selection
            // can only mark items that were just added.
            ItemsSelector.SetSelectedItems(_accessLevelService.GetSelectedOptionIds());

        }

        private string GetHeader()
        {
            switch (_user.AccessLevelTypeEnum)
            {
                case SelvaRa.Objects.Data.Constants.AccessLevelType.Region:
                    return DsResources.Regions;
                case SelvaRa.Objects.Data.Constants.AccessLevelType.Site:
                    return DsResources.Sites;
                case SelvaRa.Objects.Data.Constants.AccessLevelType.Location:
                    return DsResources.Locations;
                case SelvaRa.Objects.Data.Constants.AccessLevelType.Analyzer:
                    return DsResources.Analyzers;
                default:
                    throw new InvalidOperationException("Unsupported AccessLevel");
            }

        }

    }
}
