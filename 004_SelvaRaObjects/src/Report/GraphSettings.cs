/*
 * Turns a user's graph choices into one settings object for graph building. The GraphUserSettings
 * constructor splits the SelectedDataTypes flags into six booleans with HasFlag and also keeps the
 * raw flags, the mode and the analyzers. Axis tick limits go into a dictionary keyed by axis type,
 * which starts empty. A default-constructed instance has all six data types enabled.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class GraphSettings
    {
        public GraphSettings()
        {
            ChartTicks = new Dictionary<ChartYAxisType, ChartTicks>();
        }

        /// <summary>
        /// Chains to this() so ChartTicks exists; a null options throws NullReferenceException on
        /// the first read.
        /// </summary>
        public GraphSettings(GraphUserSettings options) : this()
        {
            Name = options.Name;
            // HasFlag is true only when every bit of the given flag is set; with SelectedDataTypes
            // = Toc | Tc, TOCEnabled and TCEnabled become true and the other four false,
            // overriding their true defaults.
            TOCEnabled = options.SelectedDataTypes.HasFlag(GraphDataType.Toc);
            TCEnabled = options.SelectedDataTypes.HasFlag(GraphDataType.Tc);
            ICEnabled = options.SelectedDataTypes.HasFlag(GraphDataType.Ic);
            RCondEnabled = options.SelectedDataTypes.HasFlag(GraphDataType.RCond);
            TempEnabled = options.SelectedDataTypes.HasFlag(GraphDataType.Temp);
            TCondEnabled = options.SelectedDataTypes.HasFlag(GraphDataType.TCond);
            SelectedGraphMode = options.SelectedGraphMode;
            SelectedDataTypes = options.SelectedDataTypes;
            // Assigns the same sequence reference; no copy of the analyzers is made.
            SelectedAnalyzers = options.SelectedAnalyzers;
        }

        public GraphMode SelectedGraphMode { get; set; }

        public GraphDataType SelectedDataTypes { get; set; }

        public IEnumerable<Analyzer> SelectedAnalyzers { get; set; }

        public string SelectedMarkerShape { get; set; }

        public double? SelectedMarkerSize { get; set; }

        public string Name { get; set; }
        
        public string ChartTitlePrefix { get; set; }

        public ChartIntervalType ChartIntervalType { get; set; }

		public bool ShowLines { get; set; }

        /// <summary>
        /// Empty at first; reading a missing axis type with the indexer throws
        /// KeyNotFoundException, so use TryGetValue or ContainsKey.
        /// </summary>
        public Dictionary<ChartYAxisType, ChartTicks> ChartTicks { get; set; }
		public DateTimeOffset? StartTime { get; set; }

		public DateTimeOffset? EndTime { get; set; }

		#region DataType

		/// <summary>
		/// These defaults hold only for the parameterless constructor; the other constructor
		/// overwrites all six from the flags.
		/// </summary>
		public bool TOCEnabled { get; set; } = true;
		public bool TCEnabled { get; set; } = true;
		public bool ICEnabled { get; set; } = true;
		public bool RCondEnabled { get; set; } = true;
		public bool TempEnabled { get; set; } = true;
		public bool TCondEnabled { get; set; } = true;
		#endregion

	}
}
