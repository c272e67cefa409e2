/*
 * Turns a text condition on audit event names into a search filter over numeric action ids. The
 * typed text is compared with the display name of every SelvaRa and DataPro audit event. The
 * matches are split by the enum they came from. Each group becomes an app-type test joined with an
 * id-list test, and the groups are joined with Or.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class AppAuditEventFilterItem : TextFilterItem
    {
        /// <summary>
        /// Each id list is paired with one of these app-type tests, so ids from one enum are
        /// matched only against that application's records.
        /// </summary>
        private static readonly SearchFilter DsFilter = new SearchFilter(AppAuditPropertyType.AppType, SearchComparisonType.EQU, AppType.SelvaRa);
        private static readonly SearchFilter Dp2Filter = new SearchFilter(AppAuditPropertyType.AppType, SearchComparisonType.EQU, AppType.DataPro2);
        /// <summary>
        /// Pairs each SelvaRa and DataPro event's display name with its enum value, so a name
        /// match can be turned back into an app-specific id.
        /// </summary>
        private static readonly List<Tuple<string, Enum>> AuditEvents = Enum.GetValues(typeof(DsAuditEvent)).Cast<Enum>().Select(p => Tuple.Create(EnumNames.GetName((DsAuditEvent)p), p))
            .Union(Enum.GetValues(typeof(DpAuditEvent)).Cast<Enum>().Select(p => Tuple.Create(EnumNames.GetName((DpAuditEvent)p), p))).ToList();

        public AppAuditEventFilterItem(string title) : base(title, SearchFilterProperties.SearchGroup)
        {
            AllowEmptyValues = false;
        }

        protected override FilterItem<string> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            return new AppAuditEventFilterItem(title);
        }

        public override SearchFilter CreateFilter()
        {
            IEnumerable<Tuple<string, Enum>> events = null;
            // GEQ and LEQ are applied as starts-with and ends-with tests on the display name; all
            // tests use the current culture and ignore case.
            switch (Comparison)
            {
                case SearchComparisonType.CONTAINS:
                    events = AuditEvents.Where(p => p.Item1.IndexOf(Value1, StringComparison.CurrentCultureIgnoreCase) >= 0);
                    break;
                case SearchComparisonType.NOT_CONTAINS:
                    events = AuditEvents.Where(p => p.Item1.IndexOf(Value1, StringComparison.CurrentCultureIgnoreCase) < 0);
                    break;
                case SearchComparisonType.EQU:
                    events = AuditEvents.Where(p => p.Item1.Equals(Value1, StringComparison.CurrentCultureIgnoreCase));
                    break;
                case SearchComparisonType.NEQ:
                    events = AuditEvents.Where(p => !p.Item1.Equals(Value1, StringComparison.CurrentCultureIgnoreCase));
                    break;
                case SearchComparisonType.GEQ:
                    events = AuditEvents.Where(p => p.Item1.StartsWith(Value1, StringComparison.CurrentCultureIgnoreCase));
                    break;
                case SearchComparisonType.LEQ:
                    events = AuditEvents.Where(p => p.Item1.EndsWith(Value1, StringComparison.CurrentCultureIgnoreCase));
                    break;
            }

            SearchFilter currentFilter = null;
            // Example: typing "log" with CONTAINS selects every event whose name contains "log" in
            // any case, which may include events from both applications.
            if (events.Any())
            {
                List<SearchFilter> filters = new List<SearchFilter>();
                // The enum's underlying integer value is the action id stored in the records.
                List<int> dsAuditIds = events.Where(p => p.Item2 is DsAuditEvent).Select(p => (int)((DsAuditEvent)(p.Item2))).ToList();
                if (dsAuditIds.Any())
                {
                    filters.Add(DsFilter.And(new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.IS_CONTAINED, dsAuditIds)));
                }
                List<int> dpAuditIds = events.Where(p => p.Item2 is DpAuditEvent).Select(p => (int)((DpAuditEvent)(p.Item2))).ToList();
                if (dpAuditIds.Any())
                {
                    filters.Add(Dp2Filter.And(new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.IS_CONTAINED, dpAuditIds)));
                }

                // There is at least one entry here, because events is non-empty and every entry in
                // AuditEvents comes from one of the two enums. With matches in both, the result is
                // (SelvaRa and id in list) Or (DataPro2 and id in list).
                currentFilter = filters[0];
                for (var i = 1; i < filters.Count; i++)
                {
                    currentFilter = currentFilter.Or(filters[i]);
                }
            }

            // When no name matches, this falls back to a test for action id -1 instead of
            // returning null, so callers always get a filter.
            return currentFilter ?? new SearchFilter(AppAuditPropertyType.ActionId, SearchComparisonType.EQU, -1);
        }
    }
}
