using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Search;
using SelvaRa.Services.Database;
using SelvaRa.Services.Search;
using SelvaRa.ViewModels.Data.Filters;
using Xunit;

namespace SelvaRa.Tests.ViewModels
{
    public class FilterSearchTests
    {
        [Fact]
        public void TheTabsFiltersBecomeTheSearchItSends()
        {
            var toc = new DoubleFilterItem("TOC", new SearchFilterProperties(SampleResultPropertyType.TOC))
            {
                Comparison = SearchComparisonType.BETWEEN,
                Value1 = 1,
                Value2 = 3
            };
            var rejected = new BooleanFilterItem("Rejected", new SearchFilterProperties(SampleResultPropertyType.IsReject), "Rejected");
            rejected.Comparison = SearchComparisonType.EQU;
            var control = new FilterControlViewModel(new List<FilterOption>());
            control.AddFilter(toc, isRemovable: false);
            control.AddFilter(rejected);

            var search = SearchDataFactory.CreateSampleSearch(0, 100, control.GetSearchFilters());
            Assert.Equal(new List<SearchComparisonType> { SearchComparisonType.BETWEEN, SearchComparisonType.EQU }, search.Filters.Select(p => p.ComparisonType).ToList());

            var samples = new[]
            {
                new SampleResult { SampleResultId = 1, TOC = 2m, IsReject = false },
                new SampleResult { SampleResultId = 2, TOC = 2m, IsReject = true },
                new SampleResult { SampleResultId = 3, TOC = 5m, IsReject = false },
            };
            Assert.Equal(new long[] { 1 }, samples.AsQueryable().AsSearchQuery(search.Filters).Select(p => p.SampleResultId));

            // The filter that can't be removed stays when the filters are cleared.
            control.ClearFilters();
            Assert.Equal(SearchComparisonType.BETWEEN, control.GetSearchFilters().Single().ComparisonType);
        }

        [Fact]
        public void AnEmptyTextIsRefusedExceptForIsAndIsNot()
        {
            var text = new TextFilterItem("Name", new SearchFilterProperties(SampleResultPropertyType.SampleName));
            text.Comparison = SearchComparisonType.CONTAINS;
            text.Value1 = null;
            Assert.True(text.HasErrors);

            text.Comparison = SearchComparisonType.EQU;
            Assert.False(text.HasErrors);
        }
    }
}
