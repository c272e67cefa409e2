/*
 * Flag set of export file formats; the encrypted PDF and XLSX variants take their own bits.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using System;

    [Flags]
    public enum ExportFormat
    {
        None = 0,
        Text = 1 << 0,
        Csv = 1 << 1,
        Pdf = 1 << 2,
        PdfEncrypted = 1 << 3,
        Xlsx = 1 << 4,
        XlsxEncrypted = 1 << 5,
        Jpg = 1 << 6,
        Png = 1 << 7
    }
}
