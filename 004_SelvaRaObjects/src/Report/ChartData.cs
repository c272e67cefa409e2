/*
 * Plain data classes describing a chart, serialized to JSON with Newtonsoft. A ChartData holds
 * titles, a list of DataSet series and a list of ChartYAxis entries. Each DataSet names its axis
 * through a yAxisID string and carries X/Y points. MaxStartDate and MaxEndDate are left out of the
 * JSON, so they carry information only inside the process.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class ChartData
    {
        public ChartData()
        {
            // Lists start empty, never null, so callers can Add at once; points default to style
            // "circle", radius 1.5 and hover radius 2.
            this.DataSets = new List<DataSet>();
            this.YAxes = new List<ChartYAxis>();
            this.Titles = new List<string>();
            this.PointStyle = "circle";
            this.PointRadius = 1.5;
            this.PointHoverRadius = 2;
        }

        public List<string> Titles { get; set; }

        public List<DataSet> DataSets { get; set; }

        public List<ChartYAxis> YAxes { get; set; }

        /// <summary>
        /// JsonIgnore keeps this date, and MaxEndDate below, out of the serialized chart.
        /// </summary>
        [JsonIgnore]
        public DateTimeOffset? MaxStartDate { get; set; }

        [JsonIgnore]
        public DateTimeOffset? MaxEndDate { get; set; }

        public string PointStyle { get; set; }

        public double PointRadius { get; set; }

        public double PointHoverRadius { get; set; }

        public bool ShowLine { get; set; }
    }

    public class DataSet
    {
		public string Label { get; set; }

		public string BorderColor { get; set; }

		public string BackgroundColor { get; set; }

		public bool Fill { get; set; }

		/// <summary>
		/// The explicit name pins the JSON key to exactly "yAxisID", whatever the serializer's
		/// naming settings are.
		/// </summary>
		[JsonProperty(PropertyName = "yAxisID")]
		public string YAxisID { get; set; }

		public bool ShowLine { get; set; }

		public List<ChartSeriesDataItem> Data { get; set; }

		public DataSet()
		{
			this.Data = new List<ChartSeriesDataItem>();
		}

		/// <summary>
		/// Copies the scalar fields and builds a new Data list holding the same item objects, since
		/// AddRange copies references; adding or removing points on the copy leaves the source list
		/// alone, but editing a point changes both. A null source.Data makes AddRange throw.
		/// </summary>
		public DataSet(DataSet source) : this()
		{
			this.Label = source.Label;
			this.BorderColor = source.BorderColor;
			this.BackgroundColor = source.BackgroundColor;
			this.Fill = source.Fill;
			this.YAxisID = source.YAxisID;
			this.ShowLine = source.ShowLine;
			this.Data.AddRange(source.Data);
		}
    }

    public class ChartYAxis
    {
        public ChartYAxis()
        {
            this.ScaleLabel = new ChartScaleLabel();
            this.Display = true;
            // Null by default; with NullValueHandling.Ignore the ticks key is left out of the JSON
            // until Min/Max ticks are set.
            this.Ticks = null;
        }

        public string Id { get; set; }

        public string Position { get; set; }

        public bool Display { get; set; }

        public ChartScaleLabel ScaleLabel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ChartTicks Ticks { get; set; }
    }

    public class ChartTicks
    {
        public double? Min { get; set; }

        public double? Max { get; set; }
   
    }

    public class ChartScaleLabel
    {
        public ChartScaleLabel()
        {
            this.Display = true;
        }

        public bool Display { get; set; }
        
        public string LabelString { get; set; }
    }

    public class ChartSeriesDataItem
    {
        public long X { get; set; }

        /// <summary>
        /// Nullable, so a point can carry an X with no Y value.
        /// </summary>
        public decimal? Y { get; set; }
    }
}
