/*
 * Lets the user pick how a graph is drawn: either several data types compared over time, or one
 * data type compared across up to six analyzers. The constructor reads the allowed modes, data
 * types and analyzers from the event args. It keeps only the data types that both the app-wide
 * PrintDisplay settings (or the SaveTrendGraph permission) and the caller allow, then preselects
 * defaults. The Show* checkboxes edit one shared flag set, and each edit re-runs Validate.
 * OnAccept writes the chosen mode, data types and analyzers into the settings object taken from
 * the args, so the caller reads the result through its own reference.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Validation;
using SelvaRa.ViewModels.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data
{
    public class GraphOptionsDialogVM : DialogViewModel
    {
        /// <summary>
        /// Caps both how many analyzers the constructor preselects and how many
        /// AnalyzerListSelector.Validate accepts.
        /// </summary>
        private const int MaxAnalyzers = 6;

        /// <summary>
        /// Settings object owned by the caller; it is only written in OnAccept, so cancelling
        /// leaves it unchanged.
        /// </summary>
        private GraphUserSettings _options;
        /// <summary>
        /// Flag set used in data comparison mode. It starts from
        /// ActiveSettings.DefaultReportGraphs, not from the incoming options.
        /// </summary>
        private GraphDataType _selectedDataTypes;

        public GraphOptionsDialogVM(GraphOptionEventArgs args)
            : base(Localization.DsResources.GraphOptions)
        {
            this._options = args.Options;

            this.AddStandardButtons(showAccept: true, showCancel: true);

            // True only when both flags are set and no others are. With only DataComparison
            // allowed this is false, and SingleModeHeader names the one mode.
            this.MultipleModesAllowed = args.AllowedModes == (GraphMode.DataComparison | GraphMode.AnalyzerComparison);

            // Data comparison wins when both modes are allowed. If neither flag is set, the mode
            // falls through to AnalyzerComparison.
            this.Mode = args.AllowedModes.HasFlag(GraphMode.DataComparison) ? GraphMode.DataComparison : GraphMode.AnalyzerComparison;
            switch (Mode)
            {
                case GraphMode.DataComparison:
                    this.SingleModeHeader = Localization.DsResources.GraphOptions_TrendData;
                    break;
                case GraphMode.AnalyzerComparison:
                    this.SingleModeHeader = Localization.DsResources.GraphOptions_AnalyzerComparison;
                    break;
            }

            ActiveSettings activeSettings = ActiveSettings.Instance;
            var allowedGraphs = activeSettings.PrintDisplay;

            _selectedDataTypes = activeSettings.DefaultReportGraphs;

            // Holding this permission overrides every per-type PrintDisplay switch below, but the
            // caller's AllowedDataTypes still applies.
            bool isAdmin = activeSettings.HasPermission(Permission.SaveTrendGraph);

            List<SelectableItem<GraphDataType>> availableTypes = new List<SelectableItem<GraphDataType>>();
            // Each type needs two checks: display settings or permission, and the caller's flags.
            // The order of these blocks fixes the list order Toc, Ic, Tc, RCond, Temp, TCond that
            // FirstOrDefault picks from.
            if ((allowedGraphs.Toc || isAdmin) && args.AllowedDataTypes.HasFlag(GraphDataType.Toc))
            {
                CanShowToc = true;
                availableTypes.Add(new SelectableItem<GraphDataType>(GraphDataType.Toc, Localization.DsResources.TOC));
            }
            if ((allowedGraphs.Ic || isAdmin) && args.AllowedDataTypes.HasFlag(GraphDataType.Ic))
            {
                CanShowIc = true;
                availableTypes.Add(new SelectableItem<GraphDataType>(GraphDataType.Ic, Localization.DsResources.IC));
            }
            if ((allowedGraphs.Tc || isAdmin) && args.AllowedDataTypes.HasFlag(GraphDataType.Tc))
            {
                CanShowTc = true;
                availableTypes.Add(new SelectableItem<GraphDataType>(GraphDataType.Tc, Localization.DsResources.TC));
            }
            if ((allowedGraphs.RCond || isAdmin) && args.AllowedDataTypes.HasFlag(GraphDataType.RCond))
            {
                CanShowRCond = true;
                availableTypes.Add(new SelectableItem<GraphDataType>(GraphDataType.RCond, Localization.DsResources.rCond));
            }
            if ((allowedGraphs.Temp || isAdmin) && args.AllowedDataTypes.HasFlag(GraphDataType.Temp))
            {
                CanShowTemp = true;
                availableTypes.Add(new SelectableItem<GraphDataType>(GraphDataType.Temp, Localization.DsResources.Temp));
            }
            if ((allowedGraphs.TCond || isAdmin) && args.AllowedDataTypes.HasFlag(GraphDataType.TCond))
            {
                CanShowTCond = true;
                availableTypes.Add(new SelectableItem<GraphDataType>(GraphDataType.TCond, Localization.DsResources.tCond));
            }

            // When analyzer comparison is not allowed, AvailableDataTypes, SelectedDataType and
            // AnalyzerSelection stay null. The user cannot switch modes then, and CanAccept stops
            // at the mode check before reading them.
            if (args.AllowedModes.HasFlag(GraphMode.AnalyzerComparison))
            {
                this.AvailableDataTypes = availableTypes.AsReadOnly();

                // FirstOrDefault gives null when no data type passed the filters. CanAccept then
                // refuses SingleText mode, as OnAccept reads SelectedDataType.Value there.
                this.SelectedDataType = this.AvailableDataTypes.FirstOrDefault();

                this.AnalyzerSelection = new AnalyzerListSelector();

                // A null analyzer list gives an empty selector, which then reports the "select at
                // least one analyzer" error.
                var analyzerOptions = args.AllowedAnalyzers?.Select(p => new AnalyzerGraphOption(p)) ?? new List<AnalyzerGraphOption>();
                this.AnalyzerSelection.AddRange(analyzerOptions);

                // Select the first analyzers, up to the maximum, by default
                foreach (var item in this.AnalyzerSelection.AvailableItems.Take(MaxAnalyzers))
                {
                    item.IsSelected = true;
                }
            }
            // Needed at construction because DefaultReportGraphs may be None, which must block
            // Accept from the start.
            Validate();
        }

        /// <summary>
        /// Bound as a radio pair: setting false selects analyzer comparison. It is derived from
        /// Mode, so Mode raises its change.
        /// </summary>
        public bool IsDataComparisonSelected
        {
            get => this.Mode == GraphMode.DataComparison;
            set => this.Mode = value ? GraphMode.DataComparison : GraphMode.AnalyzerComparison;
        }

        public GraphMode Mode
        {
            get => this.GetNotifyProperty<GraphMode>();
            set
            {
                this.SetNotifyProperty(value);

                // Raised by hand because IsDataComparisonSelected has no storage of its own and
                // changes whenever Mode changes.
                this.OnPropertyChanged(nameof(this.IsDataComparisonSelected));
            }
        }
        public bool MultipleModesAllowed { get; }
        public string SingleModeHeader { get; }

        public object ModeErrors { get; }

        public bool CanShowToc { get; }
        /// <summary>
        /// The getter reports the stored flag even when CanShowToc is false. The setter ignores the
        /// change in that case but still raises PropertyChanged, so a bound checkbox snaps back.
        /// The other five Show properties follow the same pattern.
        /// </summary>
        public bool ShowToc
        {
            get => _selectedDataTypes.HasFlag(GraphDataType.Toc);
            set
            {
                if (CanShowToc)
                    UpdateFlag(value, GraphDataType.Toc);
                this.OnPropertyChanged();
            }
        }
        public bool CanShowIc { get; }
        public bool ShowIc
        {
            get => _selectedDataTypes.HasFlag(GraphDataType.Ic);
            set
            {
                if (CanShowIc)
                    UpdateFlag(value, GraphDataType.Ic);
                this.OnPropertyChanged();
            }
        }
        public bool CanShowTc { get; }
        public bool ShowTc
        {
            get => _selectedDataTypes.HasFlag(GraphDataType.Tc);
            set
            {
                if (CanShowTc)
                    UpdateFlag(value, GraphDataType.Tc);
                this.OnPropertyChanged();
            }
        }
        public bool CanShowRCond { get; }
        public bool ShowRCond
        {
            get => _selectedDataTypes.HasFlag(GraphDataType.RCond);
            set
            {
                if (CanShowRCond)
                    UpdateFlag(value, GraphDataType.RCond);
                this.OnPropertyChanged();
            }
        }
        public bool CanShowTemp { get; }
        public bool ShowTemp
        {
            get => _selectedDataTypes.HasFlag(GraphDataType.Temp);
            set
            {
                if (CanShowTemp)
                    UpdateFlag(value, GraphDataType.Temp);
                this.OnPropertyChanged();
            }
        }
        public bool CanShowTCond { get; }
        public bool ShowTCond
        {
            get => _selectedDataTypes.HasFlag(GraphDataType.TCond);
            set
            {
                if (CanShowTCond)
                    UpdateFlag(value, GraphDataType.TCond);
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// For example, with only Toc set, unchecking Toc leaves None. Validate then sets the
        /// ModeErrors error and CanAccept returns false.
        /// </summary>
        private void UpdateFlag(bool isEnabled, GraphDataType flag)
        {
            if (isEnabled)
                _selectedDataTypes = this._selectedDataTypes.SetFlags(flag);
            else
                _selectedDataTypes = this._selectedDataTypes.ClearFlags(flag);

            Validate();
        }

        public IEnumerable<SelectableItem<GraphDataType>> AvailableDataTypes { get; }
        /// <summary>
        /// Not validated on change. A null value is caught only by CanAccept in analyzer comparison
        /// mode.
        /// </summary>
        public SelectableItem<GraphDataType> SelectedDataType
        {
            get => this.GetNotifyProperty<SelectableItem<GraphDataType>>();
            set
            {
                this.SetNotifyProperty(value);
            }
        }

        public ListSelector<AnalyzerGraphOption> AnalyzerSelection { get; }

        #region Methods
        /// <summary>
        /// The data-type error (ModeErrors) is checked in both modes. A missing data type and
        /// analyzer errors only count in SingleText mode.
        /// </summary>
        public override bool CanAccept()
        {
            return !this.HasErrors &&
                (this.Mode != GraphMode.AnalyzerComparison || (this.SelectedDataType != null && !this.AnalyzerSelection.HasErrors));
        }
        protected override void OnAccept()
        {
            // Written in both modes. Only the fields for the chosen mode are overwritten below.
            _options.SelectedGraphMode = Mode;

            if (Mode == GraphMode.AnalyzerComparison)
            {
                // In analyzer mode the single chosen type replaces the whole flag set. The
                // analyzers are stored as their Analyzer objects, in SelectedItems order.
                _options.SelectedDataTypes = SelectedDataType.Value;
                _options.SelectedAnalyzers = AnalyzerSelection.SelectedItems
                    .Select(p => p.Value.Analyzer)
                    .ToList();
            }
            else
            {
                // SelectedAnalyzers keeps whatever value it had before in this branch.
                _options.SelectedDataTypes = this._selectedDataTypes;
            }

            // Called after the options are filled in, so they are complete by the time the base
            // accept logic runs.
            base.OnAccept();
        }

        private void Validate()
        {
            string nameError = null;

            if (_selectedDataTypes == GraphDataType.None)
                nameError = Localization.DsResources.Validation_SelectAtLeast1DataType;

            // A null message clears the error on ModeErrors, so this both sets and removes the
            // "select at least one data type" error.
            this.SetErrors(nameError, nameof(ModeErrors));
        }
        #endregion

        /// <summary>
        /// Display wrapper for an Analyzer. Type is the enum's display name, and CompareAnalyzers
        /// sorts on it together with SerialNumber.
        /// </summary>
        public class AnalyzerGraphOption
        {
            public AnalyzerGraphOption(Analyzer analyzer)
            {
                this.Analyzer = analyzer;
            }

            internal Analyzer Analyzer { get; }

            public string Type => EnumNames.GetName(Analyzer.AnalyzerTypeEnum);
            public string SerialNumber => Analyzer.SerialNumber;
        }

        private class AnalyzerListSelector : SelvaRa.Library.Wpf.ListSelector<AnalyzerGraphOption>
        {
            public AnalyzerListSelector()
                : base(CompareAnalyzers)
            {
            }

            /// <summary>
            /// Zero selected gives the "at least one" error, and seven gives the "too many" error
            /// with 6 formatted in. One to six clears the error.
            /// </summary>
            public override void Validate()
            {
                string error = null;

                if (this.SelectedItems.Count == 0)
                {
                    error = Localization.DsResources.Validation_SelectAtLeast1Analyzer;
                }
                else if (this.SelectedItems.Count > MaxAnalyzers)
                {
                    error = string.Format(Localization.DsResources.Validation_SelectedTooManyAnalyzers, MaxAnalyzers);
                }

                this.SetErrors(error, nameof(this.SelectedItems));
            }

            /// <summary>
            /// Sorts by type name, then by serial number. Two analyzers with the same type name are
            /// ordered only by SerialNumber, using culture-aware string.CompareTo.
            /// </summary>
            private static int CompareAnalyzers(SelectableItem<AnalyzerGraphOption> p1, SelectableItem<AnalyzerGraphOption> p2)
            {
                int result = p1.Value.Type.CompareTo(p2.Value.Type);

                if (result == 0)
                    result = p1.Value.SerialNumber.CompareTo(p2.Value.SerialNumber);

                return result;
            }
        }
    }
}
