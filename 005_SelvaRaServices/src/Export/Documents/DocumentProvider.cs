/*
 * Base for export documents. The constructor builds a fixed block of header rows: title, software
 * version, export time, an optional exporting user, optional filters and a separator line.
 * Enumeration yields that block and then whatever ContentRows a subclass assigns. All header
 * values are captured at construction, so the export time and user reflect when the object was
 * created, not when it is enumerated.
 */
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SelvaRa.Services.Export.Documents
{
    public abstract class DocumentProvider : RowProvider
    {
        public DocumentProvider(string documentName, IEnumerable<string> filters, DateTime? timestamp = null)
        {
            DocumentName = documentName;

            string dsVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            // With no timestamp given, the current local time is used; "---" is the formatter's
            // fallback text.
            string exportTimestamp = DateFormatter.ToTimestamp(timestamp ?? DateTime.Now, "---");

            // With DataGuard enabled this is the signed-in user's full name, or null if no user is
            // set; otherwise it is the operator name.
            string exportUser = ActiveSettings.Instance.IsDataGuardEnabled ? ActiveSettings.Instance.CurrentUser?.FullName : ActiveSettings.Instance.OperatorName;

            _documentName = new CustomRow {
                new Cell(documentName, CellStyle.Header)
            };

            _softwareVersion = new CustomRow {
                new Cell(string.Format(DsResources.LabelFormat, DsResources.DSE_SWVersion), CellStyle.Header),
                new Cell(dsVersion)
            };

            _exportDate = new CustomRow {
                new Cell(string.Format(DsResources.LabelFormat, DsResources.Timestamp), CellStyle.Header),
                new Cell(exportTimestamp, CellDataType.DateTime)
            };

            // A null or whitespace user leaves _exportUser null, and enumeration then skips that
            // row.
            if (!string.IsNullOrWhiteSpace(exportUser))
            {
                _exportUser = new CustomRow {
                    new Cell(string.Format(DsResources.LabelFormat, DsResources.Export_ExportedBy), CellStyle.Header),
                    new Cell(exportUser, CellDataType.Text)
                };
            }

            // Null or empty filters leave _filters null, so no filter row is written. Filters "A"
            // and "B" are joined to "A, B" in one cell.
            if (filters != null && filters.Any())
            {
                string joinedFilters = string.Join(", ", filters);

                _filters = new CustomRow {
                    new Cell(string.Format(DsResources.LabelFormat, DsResources.Filters), CellStyle.Header),
                    new Cell(joinedFilters, CellDataType.Text)
                };
            }

            _separator = new CustomRow {
                new Cell("===============", CellStyle.Header)
            };
        }

        public string DocumentName { get; }

        private readonly CustomRow _documentName;
        private readonly CustomRow _softwareVersion;
        private readonly CustomRow _exportDate;
        private readonly CustomRow _exportUser;
        private readonly CustomRow _filters;
        private readonly CustomRow _separator;

        /// <summary>
        /// Set by subclass constructors. If it stays null, the document holds only the header
        /// block.
        /// </summary>
        protected IEnumerable<Row> ContentRows { get; set; }

        /// <summary>
        /// The row order is fixed: title, version, date, then user and filters only when present,
        /// then the separator, then the content rows streamed lazily.
        /// </summary>
        public override IEnumerator<Row> GetEnumerator()
        {
            yield return _documentName;
            yield return _softwareVersion;
            yield return _exportDate;

            if (_exportUser != null)
            {
                yield return _exportUser;
            }

            if (_filters != null)
            {
                yield return _filters;
            }

            yield return _separator;

            if (ContentRows != null)
            {
                foreach (var row in ContentRows)
                {
                    yield return row;
                }
            }
        }
    }
}
