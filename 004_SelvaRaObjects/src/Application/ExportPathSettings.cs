/*
 * Holds one output path per export format, with PDF and Excel each having a separate path for
 * encrypted files, and compares instances by value. No constructor sets them, so all eight paths
 * start null.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Application
{
    public class ExportPathSettings
    {
        public string TextExportPath { get; set; }
        public string CsvExportPath { get; set; }
        public string JpgExportPath { get; set; }
        public string PngExportPath { get; set; }
        public string PdfExportPath { get; set; }
        public string PdfEncryptedExportPath { get; set; }
        public string ExcelExportPath { get; set; }
        public string ExcelEncryptedExportPath { get; set; }

        /// <summary>
        /// String == is ordinal and case-sensitive, so C:\Out and c:\out make the settings unequal,
        /// though Windows treats them as one folder.
        /// </summary>
        public override bool Equals(object obj) =>
            obj is ExportPathSettings other && TextExportPath == other.TextExportPath && CsvExportPath == other.CsvExportPath
            && JpgExportPath == other.JpgExportPath && PngExportPath == other.PngExportPath
            && PdfExportPath == other.PdfExportPath && PdfEncryptedExportPath == other.PdfEncryptedExportPath
            && ExcelExportPath == other.ExcelExportPath && ExcelEncryptedExportPath == other.ExcelEncryptedExportPath;

        /// <summary>
        /// Folds the eight paths in Equals order as h = h * -1521134295 + hash(path), with no
        /// overflow checks. A null path contributes 0, so unset paths do not throw.
        /// </summary>
        public override int GetHashCode() => (((((((unchecked(1218939903 * -1521134295) +
            EqualityComparer<string>.Default.GetHashCode(TextExportPath)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(CsvExportPath)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(JpgExportPath)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(PngExportPath)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(PdfExportPath)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(PdfEncryptedExportPath)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(ExcelExportPath)) * -1521134295 +
            EqualityComparer<string>.Default.GetHashCode(ExcelEncryptedExportPath);
    }
}
