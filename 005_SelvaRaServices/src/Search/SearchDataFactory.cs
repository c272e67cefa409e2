/*
 * Builds SearchData request objects for each searchable record kind: every factory passes the
 * caller's page index, page size, filters and sort items straight through and adds a list of
 * dot-separated property paths assembled from nameof expressions. The protocol, sample and
 * sample-report factories vary those paths by argument. The user and user-role factories also
 * append fixed filters to a copy of the caller's filters. The class keeps no state, so the methods
 * can be called in any order.
 */
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Search;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Search
{
	public static class SearchDataFactory
	{
		// Protocols
		public static SearchData CreateProtocolSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null, bool includeSampleResults = false)
		{
			// Each entry is a chain of property names joined by dots; nameof ties every segment to
			// its property declaration, so renaming a property changes the path string rather than
			// leaving a stale one.
			var navProps = new List<string> {
				// analyzer
				$"{nameof(Objects.Data.ProtocolResult.Analyzer)}.{nameof(Objects.Data.Analyzer.AnalyzerHistories)}.{nameof(Objects.Data.AnalyzerHistory.Location)}.{nameof(Objects.Data.Location.Site)}.{nameof(Objects.Data.Site.Region)}",
				nameof(Objects.Data.ProtocolResult.Signatures)
			};

			// Sample-result paths are added only on request, so a protocol search without
			// includeSampleResults passes just the two paths above.
			if (includeSampleResults)
			{
				navProps.Add($"{nameof(Objects.Data.ProtocolResult.VialResults)}.{nameof(Objects.Data.VialResult.SampleResults)}");
			}

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Samples
		public static SearchData CreateSampleSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null, List<string> navProps = null)
		{
			// A null navProps is replaced with the defaults below, but a caller's list is used
			// exactly as given, so an empty list yields no paths and no defaults are merged in.
			if (navProps == null)
			{
				navProps = new List<string>
				{
					// analyzer
					$"{nameof(Objects.Data.SampleResult.VialResult)}.{nameof(Objects.Data.VialResult.Analyzer)}.{nameof(Objects.Data.Analyzer.AnalyzerHistories)}.{nameof(Objects.Data.AnalyzerHistory.Location)}.{nameof(Objects.Data.Location.Site)}.{nameof(Objects.Data.Site.Region)}",
					$"{nameof(Objects.Data.SampleResult.VialResult)}.{nameof(Objects.Data.VialResult.ProtocolResult)}"
				};
			}

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Sample Report
		public static SearchData CreateSampleReportSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null, List<string> navProps = null)
		{
			if (navProps == null)
			{
				// The first path starts with the literal text SampleResult rather than a nameof
				// expression, so a rename of that property needs this string edited by hand.
				navProps = new List<string>
				{
					// analyzer
					$"SampleResult.{nameof(Objects.Data.SampleResult.VialResult)}.{nameof(Objects.Data.VialResult.Analyzer)}.{nameof(Objects.Data.Analyzer.AnalyzerHistories)}.{nameof(Objects.Data.AnalyzerHistory.Location)}.{nameof(Objects.Data.Location.Site)}.{nameof(Objects.Data.Site.Region)}",
					$"{nameof(Objects.Data.SampleResultReport.Signatures)}"
				};
			}

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Audit Report
		public static SearchData CreateAuditReportSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null)
		{
			var navProps = new List<string>
			{
				$"{nameof(Objects.Data.AuditTrailReport.Signatures)}.{nameof(Objects.Data.Signature.Image)}"
			};

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Device Error Log
		public static SearchData CreateDeviceErrorSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null)
		{
			// nameof yields only the last identifier, so nameof(Objects.Data.Location.Site.Region)
			// produces Region and the final segment reads the same as Site.Region in the other
			// factories.
			var navProps = new List<string>
			{
				$"{nameof(Objects.Data.DeviceErrorHistory.Analyzer)}.{nameof(Objects.Data.Analyzer.AnalyzerHistories)}.{nameof(Objects.Data.AnalyzerHistory.Location)}.{nameof(Objects.Data.Location.Site)}.{nameof(Objects.Data.Location.Site.Region)}",
			};

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Device Audit Log
		public static SearchData CreateDeviceAuditSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null)
		{
			// The first segment is nameof of the Analyzer type itself, which gives the text
			// Analyzer; the rest of the chain matches the device error path.
			var navProps = new List<string>
			{
				$"{nameof(Objects.Data.Analyzer)}.{nameof(Objects.Data.Analyzer.AnalyzerHistories)}.{nameof(Objects.Data.AnalyzerHistory.Location)}.{nameof(Objects.Data.Location.Site)}.{nameof(Objects.Data.Location.Site.Region)}",
			};

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Application Audit Log
		public static SearchData CreateAppAuditSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null)
		{
			// Application audit and error searches pass an empty, non-null path list, so no
			// property paths are named for these records.
			var navProps = new List<string>();

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Application Error Log
		public static SearchData CreateAppErrorSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null)
		{
			var navProps = new List<string>();

			return new SearchData(pageIndex, pageSize, filters, sortItems, navProps);
		}

		// Users
		public static SearchData CreateUserSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null)
		{
			// Users get their role and that role's permissions through one two-segment path.
			var navProps = new List<string> { $"{nameof(Objects.Data.User.UserRole)}.{nameof(Objects.Data.UserRole.UserRolePermissions)}" };

			// The caller's filters are copied before the retired-user and stored-user filters are added, so the
			// passed collection is not changed and retired (deleted) users and ids of 0 or below never appear in results.
			var filterList = filters?.ToList() ?? new List<SearchFilter>();
			// The account status is cast to short before it is stored in the filter, so the
			// comparison value has that type rather than the enum type.
			filterList.Add(new SearchFilter(Objects.Data.Search.Constants.UserPropertyType.AccountStatus, SelvaRa.Objects.Data.Search.Constants.SearchComparisonType.NEQ, (short)Objects.Data.Constants.AccountStatus.Retired));
			filterList.Add(new SearchFilter(Objects.Data.Search.Constants.UserPropertyType.UserId, SelvaRa.Objects.Data.Search.Constants.SearchComparisonType.GRT, 0));

			return new SearchData(pageIndex, pageSize, filterList, sortItems, navProps);
		}

		// UserRoles
		public static SearchData CreateUserRoleSearch(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null)
		{
			var navProps = new List<string> { nameof(Objects.Data.UserRole.UserRolePermissions) };

			// ToList gives a fresh list, and a null filters argument becomes an empty one, so the
			// id filter below is always appended without touching the caller's collection.
			var filterList = filters?.ToList() ?? new List<SearchFilter>();
			// Only stored roles (id above 0) are listed, whatever filters the caller supplies.
			filterList.Add(new SearchFilter(Objects.Data.Search.Constants.UserRolePropertyType.UserRoleId, SelvaRa.Objects.Data.Search.Constants.SearchComparisonType.GRT, 0));

			return new SearchData(pageIndex, pageSize, filterList, sortItems, navProps);
		}
	}
}
