using System;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// A report to preview, print or save as PDF: its JSON data and the template that lays it out.
    /// </summary>
    public class ReportCriteria
    {
        public string Name { get; set; }
        public string Json { get; set; }
        public string ReportTemplate { get; set; }
        public bool Landscape { get; set; }
        public string PdfPath { get; set; }

        /// <summary>
        /// Raised when the report's data changed (a signature was added) and an open preview must
        /// render it again.
        /// </summary>
        public event EventHandler ReloadRequested;

        public void SignalReload()
        {
            ReloadRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
