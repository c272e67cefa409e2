using SelvaRa.Library;
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Pages.Configuration.DataDisplay;
using SelvaRa.ViewModels.Pages.Configuration.Export;
using SelvaRa.ViewModels.Pages.Configuration.General;
using SelvaRa.ViewModels.Pages.Configuration.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Configuration
{
    /// <summary>
    /// The settings page: the Configuration groups of one settings source at a time. Without
    /// DataGuard the settings are this PC's; with it, the defaults for everyone and, when the
    /// user may customize them, the user's own.
    /// </summary>
    public class SettingPageVM : PageContent
    {
        private readonly ISettingsService _service;

        public SettingPageVM() : this(SettingsServiceFacade.Instance)
        {
        }

        public SettingPageVM(ISettingsService service) : base(DsResources.Settings, PageType.Settings)
        {
            _service = service;
            _bindManager.RebindOnDataSourceChanged = false;
            _bindManager.RebindOnGeographyChanged = false;
            _bindManager.RebindOnDataUpdated = false;

            // A save changes the settings every page reads, so they are read again.
            EventBus.DisplaySettingsUpdated += HandleDisplaySettingsUpdated;
        }

        #region Properties

        /// <summary>
        /// The sources the current user can show.
        /// </summary>
        public IEnumerable<SelectableItem<AppSettingsSource>> Sources
        {
            get => GetNotifyProperty<IEnumerable<SelectableItem<AppSettingsSource>>>();
            private set => SetNotifyProperty(value);
        }

        public AppSettingsSource SelectedSource
        {
            get => GetNotifyProperty<AppSettingsSource>();
            set
            {
                if (SetNotifyProperty(value))
                {
                    CreateGroups();
                }
            }
        }

        public LocaleSettingsVM Locale
        {
            get => GetNotifyProperty<LocaleSettingsVM>();
            private set => SetNotifyProperty(value);
        }

        public ImportSettingsVM Import
        {
            get => GetNotifyProperty<ImportSettingsVM>();
            private set => SetNotifyProperty(value);
        }

        public PrintSettingsVM Print
        {
            get => GetNotifyProperty<PrintSettingsVM>();
            private set => SetNotifyProperty(value);
        }

        public ExportPathsVM ExportPaths
        {
            get => GetNotifyProperty<ExportPathsVM>();
            private set => SetNotifyProperty(value);
        }

        public AllowedExportTypesVM ExportTypes
        {
            get => GetNotifyProperty<AllowedExportTypesVM>();
            private set => SetNotifyProperty(value);
        }

        public ExportNamesVM ExportNames
        {
            get => GetNotifyProperty<ExportNamesVM>();
            private set => SetNotifyProperty(value);
        }

        public DataVisibiltyVM AppDisplay
        {
            get => GetNotifyProperty<DataVisibiltyVM>();
            private set => SetNotifyProperty(value);
        }

        public DataVisibiltyVM PrintDisplay
        {
            get => GetNotifyProperty<DataVisibiltyVM>();
            private set => SetNotifyProperty(value);
        }

        public DataVisibiltyVM ExportDisplay
        {
            get => GetNotifyProperty<DataVisibiltyVM>();
            private set => SetNotifyProperty(value);
        }

        /// <summary>
        /// Every group of the shown source.
        /// </summary>
        public IEnumerable<SettingsGroup> Groups
        {
            get => GetNotifyProperty<IEnumerable<SettingsGroup>>(() => Enumerable.Empty<SettingsGroup>());
            private set => SetNotifyProperty(value);
        }

        #endregion

        #region Commands

        private bool CanSave => Groups.Any(p => p.HasChanges) && !Groups.Any(p => p.HasChanges && p.HasErrors);

        public ICommand SaveCommand => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
        {
            foreach (var group in Groups.Where(g => g.HasChanges))
            {
                group.SaveChangesCommand.Execute(null);
            }
        }, p => CanSave));

        public ICommand RevertCommand => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
        {
            foreach (var group in Groups.Where(g => g.HasChanges))
            {
                group.UndoChangesCommand.Execute(null);
            }
        }, p => Groups.Any(g => g.HasChanges)));

        #endregion

        public override bool HasUnsavedChanges()
        {
            return Groups.Any(p => p.HasChanges);
        }

        /// <summary>
        /// Lists the sources again for the current user and shows the groups of the selected one.
        /// </summary>
        protected override void BindDataInternal()
        {
            var settings = Settings;
            var sources = new List<AppSettingsSource>();

            if (!settings.IsDataGuardEnabled)
            {
                sources.Add(AppSettingsSource.LocalPc);
            }
            else
            {
                sources.Add(AppSettingsSource.Default);
                if (settings.CurrentUser != null)
                {
                    sources.Add(AppSettingsSource.User);
                }
            }

            // The defaults are the global settings, this PC's are the computer's, and the user's are
            // labelled with the user's name.
            string GetLabel(AppSettingsSource source) =>
                source == AppSettingsSource.Default ? DsResources.Global
                : source == AppSettingsSource.LocalPc ? DsResources.Computer
                : settings.CurrentUser.FullName;

            Sources = sources.Select(p => new SelectableItem<AppSettingsSource>(p, GetLabel(p))).ToList().AsReadOnly();

            if (!sources.Contains(SelectedSource) || !Groups.Any())
            {
                SetNotifyProperty(sources.Contains(SelectedSource) ? SelectedSource : sources.First(), nameof(SelectedSource));
                CreateGroups();
            }
            else
            {
                foreach (var group in Groups)
                {
                    group.BindData();
                }
            }
        }

        private void CreateGroups()
        {
            DisposeGroups();

            var source = SelectedSource;
            Locale = new LocaleSettingsVM(_service, source);
            Import = new ImportSettingsVM(_service, source);
            Print = new PrintSettingsVM(_service, source);
            ExportPaths = new ExportPathsVM(_service, source);
            ExportTypes = new AllowedExportTypesVM(_service, source);
            ExportNames = new ExportNamesVM(_service, source);
            AppDisplay = new DataVisibiltyVM(DsResources.Settings_DisplayedAppData, _service, source, DisplayDataTarget.Application);
            PrintDisplay = new DataVisibiltyVM(DsResources.Settings_DisplayedPrintData, _service, source, DisplayDataTarget.Printer);
            ExportDisplay = new DataVisibiltyVM(DsResources.Settings_DisplayedExportData, _service, source, DisplayDataTarget.Export);

            Groups = new List<SettingsGroup> { Locale, Import, Print, ExportPaths, ExportTypes, ExportNames, AppDisplay, PrintDisplay, ExportDisplay }.AsReadOnly();
        }

        private void DisposeGroups()
        {
            foreach (var group in Groups)
            {
                group.Dispose();
            }
        }

        private void HandleDisplaySettingsUpdated(object sender, EventArgs e)
        {
            Settings.Reload();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            EventBus.DisplaySettingsUpdated -= HandleDisplaySettingsUpdated;
            DisposeGroups();
        }
    }
}
