/*
 * Builds a search filter over device audit records from a text condition on event display names.
 * M500 and M9 event names are matched and split per enum into analyzer-type and action-id clauses,
 * which are joined with Or. When the same condition also matches the localized Unknown text, extra
 * clauses add some ids. These are M500 ids that no enum member defines or that are 419 or more,
 * and M9 ids of 364 or more. The undefined M500 id list is built on first use and kept in a static
 * field.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Data.Constants.M9;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class DeviceAuditEventFilterItem : TextFilterItem
    {
        /// <summary>
        /// CreateFilter fills this the first time an unknown match is needed and reuses it
        /// afterwards.
        /// </summary>
        private static List<int> UndefinedM500AuditEventIds;
        /// <summary>
        /// Each family clause lists every analyzer type value that ConstantsUtil gives for that
        /// family.
        /// </summary>
        private static readonly SearchFilter M500Filter = new SearchFilter(DeviceAuditPropertyType.AnalyzerType, SearchComparisonType.IS_CONTAINED, ConstantsUtil.M500AnalyzerTypes.Select(p => (int)p).ToList());
        private static readonly SearchFilter M9Filter = new SearchFilter(DeviceAuditPropertyType.AnalyzerType, SearchComparisonType.IS_CONTAINED, ConstantsUtil.M9AnalyzerTypes.Select(p => (int)p).ToList());

        /// <summary>
        /// Each entry pairs an event's name from StringFormat.GetAuditName with its enum value, so
        /// a name match can be mapped back to a family and an id.
        /// </summary>
        private static readonly List<(string Name, Enum AuditEvent)> AuditEvents = Enum.GetValues(typeof(M500AuditActionType)).Cast<Enum>().Select(p => (StringFormat.GetAuditName(AnalyzerType.M500, (int)((M500AuditActionType)p)), p))
            .Union(Enum.GetValues(typeof(M9AuditAction)).Cast<Enum>().Select(p => (StringFormat.GetAuditName(AnalyzerType.M9, (int)((M9AuditAction)p)), p))).ToList();

        public DeviceAuditEventFilterItem(string title) : base(title, SearchFilterProperties.SearchGroup)
        {
            AllowEmptyValues = false;
        }

        protected override FilterItem<string> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            return new DeviceAuditEventFilterItem(title);
        }

        public override SearchFilter CreateFilter()
        {
            IEnumerable<(string Name, Enum AuditEvent)> events = null;
            // GEQ and LEQ are applied as starts-with and ends-with tests on the name; all
            // comparisons use the current culture and ignore case.
            switch (Comparison)
            {
                case SearchComparisonType.CONTAINS:
                    events = AuditEvents.Where(p => ContainsIgnoreCase(p.Item1, Value1));
                    break;
                case SearchComparisonType.NOT_CONTAINS:
                    events = AuditEvents.Where(p => !ContainsIgnoreCase(p.Item1, Value1));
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
            if (events.Any())
            {
                List<SearchFilter> filters = new List<SearchFilter>();
                List<int> m9AuditIds = events.Where(p => p.AuditEvent is M9AuditAction).Select(p => (int)((M9AuditAction)(p.AuditEvent))).ToList();
                if (m9AuditIds.Any())
                {
                    filters.Add(M9Filter.And(new SearchFilter(DeviceAuditPropertyType.ActionId, SearchComparisonType.IS_CONTAINED, m9AuditIds)));
                }
                List<int> m500AuditIds = events.Where(p => p.AuditEvent is M500AuditActionType).Select(p => (int)((M500AuditActionType)(p.AuditEvent))).ToList();
                if (m500AuditIds.Any())
                {
                    filters.Add(M500Filter.And(new SearchFilter(DeviceAuditPropertyType.ActionId, SearchComparisonType.IS_CONTAINED, m500AuditIds)));
                }

                // At least one clause exists here, because every entry in AuditEvents is an M9 or
                // M500 value.
                currentFilter = filters[0];
                for(var i = 1; i < filters.Count; i++)
                {
                    currentFilter = currentFilter.Or(filters[i]);
                }
            }

            // The same comparison is run against the localized Unknown text to decide whether the
            // unknown clauses are added. For example, NOT_CONTAINS with text absent from that word
            // sets unknown, so negated searches also take in the unknown ids.
            var unknownName = DsResources.Unknown;
            bool unknown = false;
            switch (Comparison)
            {
                case SearchComparisonType.CONTAINS:
                    unknown = ContainsIgnoreCase(unknownName, Value1);
                    break;

                case SearchComparisonType.NOT_CONTAINS:
                    unknown = !ContainsIgnoreCase(unknownName, Value1);
                    break;

                case SearchComparisonType.EQU:
                    unknown = unknownName.Equals(Value1, StringComparison.CurrentCultureIgnoreCase);
                    break;

                case SearchComparisonType.NEQ:
                    unknown = !unknownName.Equals(Value1, StringComparison.CurrentCultureIgnoreCase);
                    break;

                case SearchComparisonType.GEQ:
                    unknown = unknownName.StartsWith(Value1, StringComparison.CurrentCultureIgnoreCase);
                    break;

                case SearchComparisonType.LEQ:
                    unknown = unknownName.EndsWith(Value1, StringComparison.CurrentCultureIgnoreCase);
                    break;
            }

            if (unknown)
            {
                if (UndefinedM500AuditEventIds == null)
                {
                    // Covers ids 0 to 418 that are not members of M500AuditActionType; ids of 419
                    // and up are handled by the GEQ clause below.
                    UndefinedM500AuditEventIds = Enumerable.Range(0, 419).Where(p => !Enum.IsDefined(typeof(M500AuditActionType), p)).ToList();
                }
                
                // The M500 unknown clause requires an M500 analyzer type and an action id that is
                // either at least 419 or in the undefined list; the Or is nested inside the And.
                var m500UndefinedUnknown = new SearchFilter(DeviceAuditPropertyType.AnalyzerType, SearchComparisonType.IS_CONTAINED, ConstantsUtil.M500AnalyzerTypes.Cast<int>().ToList())
                    .And(new SearchFilter(DeviceAuditPropertyType.ActionId, SearchComparisonType.GEQ, 419)
                    .Or(new SearchFilter(DeviceAuditPropertyType.ActionId, SearchComparisonType.IS_CONTAINED, UndefinedM500AuditEventIds)));
                
                // The M9 unknown clause matches any M9 analyzer record with an action id of 364 or
                // more; no list of undefined M9 ids below that value is built.
                var m9Unknown = new SearchFilter(DeviceAuditPropertyType.AnalyzerType, SearchComparisonType.IS_CONTAINED, ConstantsUtil.M9AnalyzerTypes.Cast<int>().ToList())
                    .And(new SearchFilter(DeviceAuditPropertyType.ActionId, SearchComparisonType.GEQ, 364));
                // The unknown clauses are joined to any name-based filter with Or, so both named
                // and unknown events match.
                currentFilter = currentFilter != null ? currentFilter.Or(m500UndefinedUnknown).Or(m9Unknown) : m500UndefinedUnknown.Or(m9Unknown);
            }

            // Falls back to a test for action id -1 when neither a name nor Unknown matched, so a
            // filter object is always returned.
            return currentFilter ?? new SearchFilter(DeviceAuditPropertyType.ActionId, SearchComparisonType.EQU, -1);
        }

        /// <summary>
        /// A culture-aware, case-insensitive substring test shared by the name comparisons and the
        /// Unknown comparisons.
        /// </summary>
        internal static bool ContainsIgnoreCase(string source, string value)
        {
            return source.IndexOf(value, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
