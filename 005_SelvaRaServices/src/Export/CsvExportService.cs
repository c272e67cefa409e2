/*
 * Writes rows of cells to a newly created or truncated file, one comma-separated line per row,
 * quoting fields as needed. Callers create an instance, call WriteRow for each row, then Dispose
 * it, which closes the stream. WriteRow must not follow Dispose, because the writer has been set
 * to null. The static WriteFile runs this whole sequence for every row a provider yields.
 */
using SelvaRa.Objects.Export;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SelvaRa.Services.Export
{
    public class CsvExportService : IDisposable
    {
        #region Public Fields

        /// <summary>
        /// Used whenever the caller passes no encoding.
        /// </summary>
        public static readonly Encoding DefaultEncoding = Encoding.UTF8;

        #endregion Public Fields

        #region Private Fields

        private TextWriter _writer;

        #endregion Private Fields

        #region Public Constructors

        public CsvExportService(string filename, Encoding encoding = null)
        {
            _writer = CreateFile(filename, encoding);
        }

        #endregion Public Constructors

        #region Public Methods

        public void WriteRow(Row row)
        {
            List<string> items = new List<string>();
            foreach (Cell cell in row)
            {
                string value = cell.Value?.ToString() ?? "---";
                // Quoting follows the usual CSV rule. For example, a"b becomes "a""b". Any line
                // break is checked, so a lone "\n" or "\r" is quoted as well.
                if (value.Contains("\"") || value.Contains(",") || value.Contains("\n") || value.Contains("\r"))
                {
                    string tmpValue = value.Replace("\"", "\"\"");
                    value = $"\"{tmpValue}\"";
                }
                items.Add(value);
            }
            _writer.WriteLine(string.Join(",", items));
        }

        public static void WriteFile(RowProvider rowProvider, string filename, Encoding encoding = null)
        {
            using (var csvWriter = new CsvExportService(filename, encoding))
            {
                foreach (Row row in rowProvider)
                {
                    csvWriter.WriteRow(row);
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        private TextWriter CreateFile(string filename, Encoding encoding = null)
        {
            var file = new FileStream(filename, FileMode.Create, FileAccess.Write);
            // The 1024-character buffer holds text until it is flushed or closed; leaveOpen false
            // means closing the writer also closes the FileStream.
            return new StreamWriter(file, encoding ?? DefaultEncoding, 1024, leaveOpen: false);
        }

        #endregion Private Methods

        #region IDisposable Implementation

        public void Dispose()
        {
            // Close flushes buffered text to the file. Setting the field to null makes a second
            // Dispose do nothing.
            _writer?.Close();
            _writer = null;
        }

        #endregion IDisposable Implementation
    }
}
