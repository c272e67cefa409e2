using System.Collections.Generic;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Search;
using SelvaRa.Tests.Model;
using SelvaRa.ViewModels.Data.Filters;
using Xunit;

namespace SelvaRa.Tests.Services
{
    [Collection("LanguageManagerTests")]
    public class SharedPartsTests
    {
        [Fact]
        public void TheAuditPagesTextContainsAndEventFiltersBecomeSql()
        {
            var details = new TextFilterItem("Details", new SearchFilterProperties(AppAuditPropertyType.Details))
            {
                Comparison = SearchComparisonType.CONTAINS,
                Value1 = "M9"
            };
            // The event filter turns the names that match into an IS_CONTAINED list of ids.
            var events = new AppAuditEventFilterItem("Event")
            {
                Comparison = SearchComparisonType.EQU,
                Value1 = DsAuditEvent.ApplicationClosed.GetName()
            };
            var control = new FilterControlViewModel(new List<FilterOption>());
            control.AddFilter(details);
            control.AddFilter(events);

            using (var ctx = new HVDSContext(false, false, contextName: "HVDSContext"))
            {
                var sql = ModelTests.PagedSearchSql<AppAudit>(ctx, SearchDataFactory.CreateAppAuditSearch(0, 10, control.GetSearchFilters(),
                    new[] { new SortItem(AppAuditPropertyType.Timestamp, OrderByType.Descending) }));
                Assert.Contains("[Extent1].[Details] LIKE N'%M9%'", sql);
                Assert.Contains("= [Extent1].[AppTypeId]) AND ([Extent1].[ActionId] IN (1))", sql);
            }
        }
    }
}
