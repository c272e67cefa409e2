using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using SelvaRa.Library;
using SelvaRa.Library.Wpf.Paging;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;
using SelvaRa.Services.Database;
using SelvaRa.Services.Search;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Data.Filters;
using SelvaRa.ViewModels.Pages.DataGuard;
using SelvaRa.ViewModels.Pages.DataHistory;
using AppType = SelvaRa.Objects.Data.Constants.AppType;
using Xunit;

namespace SelvaRa.Tests.ViewModels
{
    /// <summary>
    /// The audit trail page's two tabs. Its constructor builds WPF paging and sorting views, which
    /// Mono lacks, so the tab's own methods are run on a page given only its app type.
    /// </summary>
    [Collection("LanguageManagerTests")]
    public class AuditPageTests
    {
        static AppAuditHistoryVM Page(AppType appType)
        {
            var page = (AppAuditHistoryVM)FormatterServices.GetUninitializedObject(typeof(AppAuditHistoryVM));
            typeof(AppAuditHistoryVM).GetField("_appType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, appType);
            return page;
        }

        /// <summary>
        /// The DataPro2 tab asks the active source for its rows; with no server here that takes the
        /// connection timeout, so only this app's tab, which needs no query, is shown here.
        /// </summary>
        [Fact]
        public void ThisAppsTabIsShownWithoutAskingTheSourceForRows()
        {
            ActiveSettings.Initialize(new SettingsService(), new SecureString());
            var page = Page(AppType.SelvaRa);
            page.UpdateVisibility(null, EventArgs.Empty);
            Assert.True(page.IsVisible);
        }

        [Fact]
        public void ExportingRowsNeedsTheExportPermission()
        {
            var service = new SettingsService { Activations = new Activations { Features = { SoftwareFeature.DataGuard } } };
            ActiveSettings.Initialize(service, new SecureString());
            ActiveSettings.Instance.SetCurrentUser(3);
            var page = Page(AppType.SelvaRa);
            typeof(AppAuditHistoryVM).GetField("_exportPermission", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, Permission.ExportSelvaRaAuditTrail);
            var rows = FormatterServices.GetUninitializedObject(typeof(PagingViewModel<AppAuditEntryVM>));
            typeof(Notifier).GetField("_properties", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rows, new Dictionary<string, object> { { "TotalItemCount", 1 } });
            typeof(AppAuditHistoryVM).GetField("<PageSource>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, rows);

            var canExport = typeof(AppAuditHistoryVM).GetMethod("CanExport", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.False((bool)canExport.Invoke(page, null));

            service.Permissions.Add(Permission.ExportSelvaRaAuditTrail);
            ActiveSettings.Instance.SetCurrentUser(3);
            Assert.True((bool)canExport.Invoke(page, null));
        }

        /// <summary>
        /// The samples report tab is built the same way; it takes report updates as its constructor
        /// does, and once closed a report update must no longer reach it.
        /// </summary>
        [Fact]
        public void AClosedSamplesReportTabNoLongerTakesReportUpdates()
        {
            ActiveSettings.Initialize(new SettingsService(), new SecureString());
            var tab = (SamplesReportHistoryVM)FormatterServices.GetUninitializedObject(typeof(SamplesReportHistoryVM));
            typeof(DataTabContext).GetField("_bindManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tab, new DataBindManager(tab));
            EventBus.SampleReportUpdated += (EventHandler<DbEventArgs<SampleResultReport>>)Delegate.CreateDelegate(typeof(EventHandler<DbEventArgs<SampleResultReport>>), tab, "HandleReportUpdated");

            tab.Dispose();
            // A closed tab still listening would reload its released pages here and throw.
            EventBus.OnSampleReportUpdated(null, new SampleResultReport(), DbAction.Delete);
        }

        [Fact]
        public void TheEventColumnSortsAndFiltersThisAppsRowsByTheirEventNames()
        {
            var events = new[] { DsAuditEvent.LoginSuccess, DsAuditEvent.AddUser, DsAuditEvent.ExportDataPro2AuditTrail, DsAuditEvent.DeleteRole };
            var audits = events.Select((p, i) => new AppAudit { AppAuditId = i + 1, AppTypeId = (int)AppType.SelvaRa, ActionId = (int)p }).ToList();
            audits.Add(new AppAudit { AppAuditId = 5, AppTypeId = (int)AppType.DataPro2, ActionId = (int)DsAuditEvent.AddUser });

            var eventOrder = (Expression<Func<AppAudit, int>>)typeof(AppAuditHistoryVM).GetMethod("EventNameOrder", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var sorted = audits.Take(4).AsQueryable().AsSortQuery(new[] { new SortItem(AppAuditPropertyType.ActionId, eventOrder) });
            Assert.Equal(events.OrderBy(p => EnumNames.GetName(p), StringComparer.CurrentCultureIgnoreCase), sorted.Select(p => (DsAuditEvent)p.ActionId));

            var filter = new AppAuditEventFilterItem("Event") { Comparison = SearchComparisonType.EQU, Value1 = EnumNames.GetName(DsAuditEvent.AddUser) };
            Assert.Equal(new[] { 2 }, audits.AsQueryable().AsSearchQuery(new[] { filter.CreateFilter() }).Select(p => p.AppAuditId));
        }

        [Fact]
        public void AnAnalyzersEntryPlacedWithNoLocationShowsDashes()
        {
            var analyzer = new Analyzer();
            analyzer.AnalyzerHistories.Add(new AnalyzerHistory { AsOfDate = DateTimeOffset.Now.AddDays(-1) });
            var entry = new AnalyzerAuditEntryVM(new DeviceAudit { Analyzer = analyzer, TimeStamp = DateTimeOffset.Now });
            Assert.Equal("---", entry.Location);
        }
    }
}
