using System.Security;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for the export formats, folders, file-name prefix and passwords; the dialog writes the
    /// choices back into these properties.
    /// </summary>
    public class ExportOptionDialogEventArgs : DialogEventArgs
    {
        public ExportOptionDialogEventArgs(string title) : base(true)
        {
            Title = title;
        }

        public string Title { get; set; }
        public string Header { get; set; }
        public ExportFileType FileType { get; set; } = ExportFileType.Document;

        /// <summary>
        /// The formats the caller can produce; the dialog offers only these.
        /// </summary>
        public ExportFormat FormatMask { get; set; } = ExportFormat.Text | ExportFormat.Csv | ExportFormat.Pdf
            | ExportFormat.PdfEncrypted | ExportFormat.Xlsx | ExportFormat.XlsxEncrypted;
        public ExportFormat SelectedFormat { get; set; }
        public string Prefix { get; set; }

        public string TextPath { get; set; }
        public string CsvPath { get; set; }
        public string JpgPath { get; set; }
        public string PngPath { get; set; }
        public string ExcelPath { get; set; }
        public string EncryptedExcelPath { get; set; }
        public string PdfPath { get; set; }
        public string EncryptedPdfPath { get; set; }

        public SecureString ExcelPassword { get; set; }
        public EncryptionMode ExcelEncryptionMode { get; set; }
        public SecureString PdfPassword { get; set; }
        public EncryptionMode PdfEncryptionMode { get; set; }
    }
}
