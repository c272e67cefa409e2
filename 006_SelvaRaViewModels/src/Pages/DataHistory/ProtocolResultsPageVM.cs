/*
 * Builds the protocol results page: one shared filter model and four protocol history tabs (user,
 * calibration, verification and validation) that all use it. The constructor assembles the filter
 * options in a fixed order: timestamp, protocol name, analyzer serial number, type and name, the
 * signature filters when data guard is enabled, a geography group, and sample name. The analyzer
 * type choices are rebuilt whenever the event bus reports an activated analyzer type. The region,
 * site and location choices start empty and are filled later by ReloadGeographyInternal from the
 * active data source. When the page is activated, it makes sure a visible tab is selected.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;
using SelvaRa.Services.Database;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using SelvaRa.ViewModels.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    public class ProtocolResultsPageVM : PageContent
    {
        /// <summary>
        /// These three list filters are fields, not locals, because their choices are assigned
        /// after construction, in ReloadGeographyInternal.
        /// </summary>
        private readonly ListFilterItem _regionFilter;
        private readonly ListFilterItem _siteFilter;
        private readonly ListFilterItem _locationFilter;

        public ProtocolResultsPageVM() : base(Localization.DsResources.Data_ProtocolResults, PageType.ProtocolResults)
        {
            {
                SupportsArchiveData = true;

                // Each real analyzer type becomes a selectable item whose value is the enum value
                // and whose label is its display name.
                var options = EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<object>(p, EnumNames.GetName(p)));

                List<FilterOption> filterOptions = new List<FilterOption>();

                filterOptions.Add(new FilterOption(
                    Localization.DsResources.Timestamp,
                        new DateFilterItem(
                            Localization.DsResources.Timestamp,
                            new SearchFilterProperties(
                                ProtocolResultPropertyType.StartedDate,
                                DateComparisonType.Day_Only))));

                filterOptions.Add(new FilterOption(
                    Localization.DsResources.ProtocolName,
                        new TextFilterItem(
                            Localization.DsResources.ProtocolName,
                            new SearchFilterProperties(
                                ProtocolResultPropertyType.Name,
                                DateComparisonType.Day_Only))));

                // Unlike plain FilterOption entries, the DisplayFilterOption entries also carry a
                // DisplayDataType.
                filterOptions.Add(new DisplayFilterOption(
                            Localization.DsResources.AnalyzerSerialNumber,
                            new TextFilterItem(
                                Localization.DsResources.AnalyzerSerialNumber,
                                new SearchFilterProperties(ProtocolResultPropertyType.AnalyzerSerialNumber,
                                    DateComparisonType.Day_Only)),
                                        DisplayDataType.AnalyzerSN));

                var analyzerTypesItem = new ListFilterItem(
                           Localization.DsResources.AnalyzerType,
                            collection: new FilterOptionList(options),
                            filterProperties: new SearchFilterProperties(ProtocolResultPropertyType.AnalyzerType, DateComparisonType.Day_Only));

                // The handler replaces AvailableValues with a newly built list each time an
                // analyzer type is activated. The list built at construction is therefore only the
                // starting set. The lambda captures analyzerTypesItem, so it updates the same item
                // that is added to filterOptions below.
                EventBus.AnalyzerTypeActivated += (s, e) =>
                {
                    analyzerTypesItem.AvailableValues = new FilterOptionList(
                        EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<object>(p, EnumNames.GetName(p))));
                };

                filterOptions.Add(
                    new DisplayFilterOption(
                        Localization.DsResources.AnalyzerType,
                        analyzerTypesItem,
                        DisplayDataType.AnalyzerType));

                filterOptions.Add(
                    new DisplayFilterOption(
                        Localization.DsResources.AnalyzerName,
                        new TextFilterItem(
                                Localization.DsResources.AnalyzerName,
                                new SearchFilterProperties(ProtocolResultPropertyType.AnalyzerName, DateComparisonType.Day_Only)),
                                DisplayDataType.AnalyzerName));

                // This setting is read once, at construction. The signature and workflow options
                // are only present if data guard was enabled when the page was created. Enabling
                // the setting later does not add them to this instance.
                if (Settings.IsDataGuardEnabled)
                {
                    filterOptions.Add(new FilterOption(
                        Localization.DsResources.Signature,
                            new TextFilterItem(
                                Localization.DsResources.Signature,
                                new SearchFilterProperties(
                                    ProtocolResultPropertyType.Signature,
                                    ProtocolHistoryVM.SignatureExpression,
                                    DateComparisonType.Day_Only))));

                    // The last argument is a delegate, so Settings.DisplayWorkflowComplete() is
                    // called whenever the option evaluates it, not once here.
                    filterOptions.Add(new DisplayFilterOption(
                                Localization.DsResources.Settings_SignatureWorkflow,
                                new BooleanFilterItem(
                                    Localization.DsResources.Settings_SignatureWorkflow,
                                    new SearchFilterProperties(
                                        ProtocolResultPropertyType.WorkflowComplete),
                                    Localization.DsResources.Signature_WorkflowComplete),
                                    () => Settings.DisplayWorkflowComplete()));
                }

                // Geography is a group with no filter item of its own. The cast of null selects
                // the constructor overload that takes a list of child options. The location, site
                // and region options are then attached to it with Add.
                var filterGeography = new FilterOption(
                            Localization.DsResources.Filter_Geography,
                            (List<FilterOption>)null);

                filterOptions.Add(filterGeography);

                // The null second argument leaves the location choices empty until
                // ReloadGeographyInternal assigns them. The site and region filters below follow
                // the same pattern.
                _locationFilter = new ListFilterItem(
                       Localization.DsResources.Location,
                        null,
                        new SearchFilterProperties(
                            LocationPropertyType.Location,
                            ProtocolHistoryVM.LocationExpression,
                            DateComparisonType.Day_Only));

                filterGeography.Add(
                    new DisplayFilterOption(
                        Localization.DsResources.Location,
                        _locationFilter,
                        DisplayDataType.Location));

                _siteFilter = new ListFilterItem(
                        Localization.DsResources.Site,
                        null,
                        new SearchFilterProperties(
                            LocationPropertyType.Site,
                            ProtocolHistoryVM.SiteExpression,
                            DateComparisonType.Day_Only));

                filterGeography.Add(
                    new DisplayFilterOption(
                        Localization.DsResources.Site,
                        _siteFilter,
                        DisplayDataType.Site));

                _regionFilter = new ListFilterItem(
                     Localization.DsResources.Region,
                        null,
                        new SearchFilterProperties(
                            LocationPropertyType.Region,
                            ProtocolHistoryVM.RegionExpression,
                            DateComparisonType.Day_Only));

                filterGeography.Add(
                    new DisplayFilterOption(
                        Localization.DsResources.Region,
                        _regionFilter,
                        DisplayDataType.Region));

                filterOptions.Add(new FilterOption(
                    Localization.DsResources.SampleName,
                        new TextFilterItem(
                            Localization.DsResources.SampleName,
                            new SearchFilterProperties(
                                ProtocolResultPropertyType.SampleName,
                                ProtocolHistoryVM.SampleNameExpression,
                                DateComparisonType.Day_Only))));

                // All options are passed read-only to one FilterControlViewModel. Options added to
                // filterGeography after it was added to filterOptions are still included, because
                // the group object itself is what is stored.
                FilterSelection = new FilterControlViewModel(filterOptions.AsReadOnly());
            }

            // All four tabs receive the same FilterSelection instance, so they share one set of
            // filter choices.
            UserProtocols = new ProtocolHistoryVM(ProtocolType.User, Localization.DsResources.Data_UserProtocols, FilterSelection);
            Calibrations = new ProtocolHistoryVM(ProtocolType.Calibration, Localization.DsResources.Data_Calibrations, FilterSelection);
            Verifications = new ProtocolHistoryVM(ProtocolType.Verification, Localization.DsResources.Data_Verifications, FilterSelection);
            Validations = new ProtocolHistoryVM(ProtocolType.Validation, Localization.DsResources.Data_Validations, FilterSelection);
        }

        public FilterControlViewModel FilterSelection { get; }

        public ProtocolHistoryVM UserProtocols { get; }

        public ProtocolHistoryVM Calibrations { get; }

        public ProtocolHistoryVM Verifications { get; }

        public ProtocolHistoryVM Validations { get; }

        /// <summary>
        /// Refreshes the geography choices only when data guard is enabled. Otherwise the three
        /// lists keep their current values, which are null unless a previous reload filled them.
        /// </summary>
        protected override void ReloadGeographyInternal()
        {
            if (Settings.IsDataGuardEnabled)
            {
                var dataService = new LocationDataService(DataSourceManager.ActiveDataSource);

                // Each entry's value is the record's id and its label is the record's description.
                var regions = dataService.FetchAllRegions(true).Select(p => new SelectableItem<object>(p.RegionId, p.Description));
                var sites = dataService.FetchAllSites(false).Select(p => new SelectableItem<object>(p.SiteId, p.Description));
                var locations = dataService.FetchAllLocations(false).Select(p => new SelectableItem<object>(p.LocationId, p.Description));

                // These readonly fields are assigned in this class's constructor, which runs after
                // the base constructor. The check skips the assignment if this method runs before
                // then. All three fields are set together, so checking one covers the other two.
                if (_regionFilter != null)
                {
                    _regionFilter.AvailableValues = new FilterOptionList(regions);
                    _siteFilter.AvailableValues = new FilterOptionList(sites);
                    _locationFilter.AvailableValues = new FilterOptionList(locations);
                }
            }
        }

        /// <summary>
        /// Keeps the current selection if the selected tab is visible. Otherwise it selects the
        /// first visible tab, in the order user, calibration, verification, validation. Example:
        /// Calibrations is selected but hidden, UserProtocols is hidden and Verifications is
        /// visible, so Verifications becomes selected. If no tab is visible, nothing changes.
        /// </summary>
        protected override void OnActivated()
        {
            var tabs = new List<ProtocolHistoryVM>() { UserProtocols, Calibrations, Verifications, Validations };

            // If no tab is selected, FirstOrDefault returns null. The ?. then yields null, and the
            // == true comparison turns that into false.
            bool isSelected = tabs.FirstOrDefault(p => p.IsSelected)?.IsVisible == true;

            if (!isSelected)
            {
                var tab = tabs.FirstOrDefault(p => p.IsVisible);

                if (tab != null)
                {
                    // Only the new tab is marked here; the IsSelected flag of a previously
                    // selected hidden tab is not changed by this method.
                    tab.IsSelected = true;
                }
            }
        }
    }
}
