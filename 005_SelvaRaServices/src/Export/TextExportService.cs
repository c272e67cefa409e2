/*
 * Writes rows as delimited text lines, one line per row. The constructor creates or truncates the
 * file at once, WriteRow appends lines, and Dispose closes the writer so that buffered text
 * reaches the file. WriteFile runs the whole sequence for a RowProvider.
 */
using System;
using System.IO;
using System.Text;
using SelvaRa.Objects.Export;
using System.Collections.Generic;

namespace SelvaRa.Services.Export
{
    public class TextExportService : IDisposable
    {
        public static readonly Encoding DefaultEncoding = Encoding.UTF8;
        public const string DefaultDelimiter = "\t";

        private string _delimiter;
        private TextWriter _writer;

        public TextExportService(string filename, string delimiter = DefaultDelimiter, Encoding encoding = null)
        {
            // A null or empty delimiter falls back to a tab.
            _delimiter = string.IsNullOrEmpty(delimiter) ? DefaultDelimiter : delimiter;
            _writer = CreateFile(filename, encoding);
        }

        public void WriteRow(Row row)
        {
            var lines = new List<string>();
            foreach (Cell cell in row)
            {
                // A null value becomes "---", and each Environment.NewLine becomes ", " so that
                // one row stays on one line.
                string cellValue = cell.Value?.ToString().Replace(Environment.NewLine, ", ") ?? "---";
                // Delimiter text inside a value becomes a space so the column count stays fixed.
                // For example, "a\tb" with the tab delimiter becomes "a b".
                lines.Add(cellValue.Replace(_delimiter, " "));
            }
            _writer.WriteLine(string.Join(_delimiter, lines));
        }

        public static void WriteFile(RowProvider rowProvider, string filename, string delimiter = DefaultDelimiter, Encoding encoding = null)
        {
            using TextExportService textExportService = new TextExportService(filename, delimiter, encoding);

            foreach (Row row in rowProvider)
            {
                textExportService.WriteRow(row);
            }
        }

        private TextWriter CreateFile(string filename, Encoding encoding = null)
        {
            var fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write);
            // Passing false for leaveOpen means that closing the writer also closes the file
            // stream; Encoding.UTF8 writes a byte order mark.
            return new StreamWriter(fileStream, encoding ?? DefaultEncoding, 1024, false);
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            // Close flushes the writer's buffer; setting the field to null makes a repeated
            // Dispose do nothing.
            _writer?.Close();
            _writer = null;
        }

        #endregion
    }
}
