/*
 * Exposes each export format in a flags value as its own boolean, so a caller can tick formats one
 * at a time while Formats holds the combined result. Every property reads its bit with HasFlag,
 * and writes by passing that one flag to SetFlags or ClearFlags and storing the returned value
 * back in Formats.
 */
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Export
{
    public class ExportFormatsWrapper
    {
        /// <summary>
        /// Defaults to None, so the wrapper starts with no formats chosen unless flags are passed
        /// in.
        /// </summary>
        public ExportFormatsWrapper(ExportFormat formats = ExportFormat.None)
        {
            Formats = formats;
        }

        public ExportFormat Formats { get; set; }

        public bool IsTextSelected
        {
            get => Formats.HasFlag(ExportFormat.Text);
            // The setter reassigns Formats because the enum is a value type, and the extension
            // calls return a new value rather than changing Formats in place.
            set => Formats = value ? Formats.SetFlags(ExportFormat.Text) : Formats.ClearFlags(ExportFormat.Text);
        }

        public bool IsCsvSelected
        {
            get => Formats.HasFlag(ExportFormat.Csv);
            set => Formats = value ? Formats.SetFlags(ExportFormat.Csv) : Formats.ClearFlags(ExportFormat.Csv);
        }

        public bool IsJpgSelected
        {
            get => Formats.HasFlag(ExportFormat.Jpg);
            set => Formats = value ? Formats.SetFlags(ExportFormat.Jpg) : Formats.ClearFlags(ExportFormat.Jpg);
        }

        public bool IsPngSelected
        {
            get => Formats.HasFlag(ExportFormat.Png);
            set => Formats = value ? Formats.SetFlags(ExportFormat.Png) : Formats.ClearFlags(ExportFormat.Png);
        }

        /// <summary>
        /// The Excel property maps to the Xlsx flag, and the encrypted Excel and PDF properties
        /// each use a flag of their own.
        /// </summary>
        public bool IsExcelSelected
        {
            get => Formats.HasFlag(ExportFormat.Xlsx);
            set => Formats = value ? Formats.SetFlags(ExportFormat.Xlsx) : Formats.ClearFlags(ExportFormat.Xlsx);
        }

        public bool IsEncryptedExcelSelected
        {
            get => Formats.HasFlag(ExportFormat.XlsxEncrypted);
            set => Formats = value ? Formats.SetFlags(ExportFormat.XlsxEncrypted) : Formats.ClearFlags(ExportFormat.XlsxEncrypted);
        }

        public bool IsPdfSelected
        {
            get => Formats.HasFlag(ExportFormat.Pdf);
            set => Formats = value ? Formats.SetFlags(ExportFormat.Pdf) : Formats.ClearFlags(ExportFormat.Pdf);
        }

        public bool IsEncryptedPdfSelected
        {
            get => Formats.HasFlag(ExportFormat.PdfEncrypted);
            set => Formats = value ? Formats.SetFlags(ExportFormat.PdfEncrypted) : Formats.ClearFlags(ExportFormat.PdfEncrypted);
        }
    }
}
