/*
 * Lists the analyzers from the HvdsDb source as AnalyzerVM rows and handles add, edit and delete
 * through dialog events. AnalyzerListVM builds each row through the shared GeographyFactory, sorts
 * the rows, and tries to keep the previous selection across reloads. An AnalyzerVM captures fixed
 * display fields at construction, while its Reload recomputes the history, the current location
 * and whether protocol data exists. Adding is limited by the licensed analyzer count, and deleting
 * requires that the selected analyzer has no data.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Library;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using SelvaRa.Services.Report;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Formatting;
using SelvaRa.Library.Logging;
using Newtonsoft.Json;
using SelvaRa.Library.Extensions;
using System.Drawing;
using SelvaRa.Objects.Report;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.ViewModels.Data;
using SelvaRa.Objects.Application.Settings;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
    public class AnalyzerListVM : GeographyListVM<AnalyzerVM>
    {
        public AnalyzerListVM(GeographyFactory factory)
            : base(DsResources.Analyzers, factory)
        {
        }

        protected override void ReloadGeographyInternal()
        {
            var analyzers = new List<AnalyzerVM>();

            foreach (Analyzer analyzer in LocationDataService.FetchAllHvdsdbAnalyzers())
            {
                analyzers.Add(_factory.GetAnalyzer(analyzer));
            }

            // The selection is captured before Items is replaced so it can be matched again by
            // AnalyzerId. With no previous selection the id is null, nothing matches, and the
            // first item is chosen. On an empty list the selection becomes null.
            var selected = SelectedItem;
            // The sort is by the type's display-name string, then serial number, then analyzer
            // name, so the order follows text rather than enum values.
            Items = analyzers
                .OrderBy(p => p.AnalyzerType)
                    .ThenBy(p => p.SerialNumber)
                        .ThenBy(p => p.AnalyzerName)
                            .ToList();
            SelectedItem = Items.FirstOrDefault(p => p.AnalyzerId == selected?.AnalyzerId) ?? Items.FirstOrDefault();
        }

        protected override void BindDataInternal()
        {
            // The rows are reloaded before the base step runs, and the base step raises the
            // permission flag change.
            ReloadGeographyInternal();
            base.BindDataInternal();
        }

        /// <summary>
        /// This replaces the base check. Delete is enabled only when the selected analyzer is known
        /// to have no protocol data. With no selection, the null result is not equal to false, so
        /// Delete is disabled.
        /// </summary>
        protected override bool CanDelete() => SelectedItem?.HasData == false;

        protected override void Add()
        {
            AnalyzerDataService dataService = new AnalyzerDataService(DataSourceType.HvdsDb);
            int? currentSvAnalyzers = dataService.FetchAnalyzerCount();
            int maxLicenseCount = ActiveSettings.Instance.AnalyzerLicenseCount;
            // A null count makes this comparison false, so the limit error is shown. Example: with
            // a licence count of 5 and 5 stored analyzers, 5 < 5 is false and the error path runs.
            if (currentSvAnalyzers < maxLicenseCount)
            {
                DialogEventBus.EditAnalyzer(this, new Analyzer());
            }
            else
            {
                BindDataInternal();
                DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxAnalyzersReached, maxLicenseCount));
            }
        }

        /// <summary>
        /// The dialog receives a new Analyzer that carries only the selected id, not the selected
        /// instance.
        /// </summary>
        protected override void Edit() => DialogEventBus.EditAnalyzer(this, new Analyzer { AnalyzerId = SelectedItem.AnalyzerId });

        protected override void Delete()
        {
            // The guard is re-checked, so a direct call without an eligible selection does
            // nothing.
            if (CanDelete())
            {
                if (DialogEventBus.ShowQuestion(this, DsResources.Message_ConfirmDelete, SelectedItem.Name, DsResources.btn_Delete, DsResources.btn_Cancel))
                {
                    // A false result shows a generic delete error. The list is not reloaded here.
                    if (!LocationDataService.DeleteHvdsdbAnalyzer(SelectedItem.Analyzer, ActiveSettings.Instance.CurrentUser, null))
                    {
                        DialogEventBus.ShowError(this, DsResources.Error_DeleteItemError);
                    }
                }
            }
        }
    }

    public class AnalyzerVM : Library.Notifier
    {
        private GeographyFactory _factory;

        public AnalyzerVM(Analyzer analyzer, GeographyFactory factory)
        {
            Analyzer = analyzer;
            AnalyzerId = analyzer.AnalyzerId;
            _factory = factory;
            Name = Objects.Formatting.StringFormat.Analyzer(analyzer);
            AnalyzerName = analyzer.AnalyzerName;
            AnalyzerType = EnumNames.GetName(analyzer.AnalyzerTypeEnum);
            SerialNumber = analyzer.SerialNumber;
            // Reload runs during construction, so each new view model already has its history,
            // location and HasData set. This costs one protocol data query per analyzer.
            Reload(analyzer);
        }

        internal Analyzer Analyzer { get; }

        public int AnalyzerId { get; }

        public string Name { get; }

        public string AnalyzerName { get; }

        public string AnalyzerType { get; }

        public string SerialNumber { get; }

        public bool HasData { get => GetNotifyProperty<bool>(); private set => SetNotifyProperty(value, Library.Notifier.NotifyType.RaiseOnEqualityChecks); }

        public LocationVM Location { get => GetNotifyProperty<LocationVM>(); private set => SetNotifyProperty(value, Library.Notifier.NotifyType.RaiseOnEqualityChecks); }

        public IEnumerable<AnalyzerHistoryVM> History { get => GetNotifyProperty<IEnumerable<AnalyzerHistoryVM>>(); private set => SetNotifyProperty(value, Library.Notifier.NotifyType.RaiseOnEqualityChecks); }

        public void Reload(Analyzer analyzer)
        {
            var history = new List<AnalyzerHistoryVM>();
            // The newest entry comes first, so the first history item holds the current location.
            foreach (var h in analyzer.AnalyzerHistories.OrderByDescending(p => p.AsOfDate))
            {
                history.Add(new AnalyzerHistoryVM(h, _factory));
            }

            History = history.AsReadOnly();
            // This is null when the analyzer has no history entries.
            Location = history.FirstOrDefault()?.Location;

            // HasData is queried again from the HvdsDb protocol data on every Reload, and it
            // drives CanDelete in the list.
            ProtocolDataService dataService = new ProtocolDataService(DataSourceType.HvdsDb);
            HasData = dataService.AnalyzerHasData(analyzer.AnalyzerId);
        }
    }
}
