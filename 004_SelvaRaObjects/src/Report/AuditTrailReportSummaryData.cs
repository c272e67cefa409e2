/*
 * Holds the display strings for an audit trail report's summary block together with their
 * localized labels. Fill copies the creation time, author, name, filters and count from the
 * report, and formats the time with "---" as the fallback.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Report
{
    public class AuditTrailReportSummaryData
    {
        public string CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public string Name { get; set; }
        public string Filters { get; set; }
        public string Count { get; set; }


        #region Labels

        /// <summary>
        /// Labels are computed from the resources through LabelFormat on every read rather than
        /// stored, so Fill never sets them.
        /// </summary>
        public string CreatedOnLabel => string.Format(DsResources.LabelFormat, DsResources.SampleReport_CreatedOn);
        public string CreatedByLabel => string.Format(DsResources.LabelFormat, DsResources.SampleReport_CreatedBy);
        public string NameLabel => string.Format(DsResources.LabelFormat, DsResources.Name);
        public string FiltersLabel => string.Format(DsResources.LabelFormat, DsResources.Filters);
        public string CountLabel => string.Format(DsResources.LabelFormat, DsResources.Data_Count);

        #endregion

        public void Fill(AuditTrailReport ar)
        {
            CreatedOn = DateFormatter.ToTimestamp(ar.CreatedOn, "---");
            CreatedBy = ar.CreatedBy;
            Name = ar.Name;
            Filters = ar.Filters;
            // Count is the report's stored Count value converted to text.
            Count = ar.Count.ToString();
        }
    }
}
