/*
 * Writes rows from a RowProvider into an Excel workbook using the OfficeOpenXml package. The
 * constructor deletes any existing file at the path, opens a package with its worksheets removed,
 * sets the title and company properties, and then selects or adds the worksheet that WriteRow
 * fills. WriteRow turns each cell into a typed Excel value according to its CellDataType. Nothing
 * reaches disk until Dispose, which autofits columns, applies password protection or encryption
 * according to the EncryptionMode, and saves. Callers must therefore dispose the service;
 * WriteFile does this with a using block.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using OfficeOpenXml;
using SelvaRa.Library.Security;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Services.Export
{
    public class ExcelExportService : IDisposable
    {
        private ExcelPackage _package;
        private ExcelWorksheet _activeWorksheet;
        /// <summary>
        /// Kept until SavePackage, because protection and encryption are applied only at save time,
        /// not when the package is created.
        /// </summary>
        private SecureString _password;
        private EncryptionMode _encryptionMode;

        /// <summary>
        /// CreatePackage must run before SetActiveWorksheet, because SetActiveWorksheet reads
        /// _package.
        /// </summary>
        public ExcelExportService(string filename, string workbookTitle, string companyName, string worksheetName, SecureString password = null, EncryptionMode encryptionMode = EncryptionMode.ReadOnly)
        {
            _password = password;
            _encryptionMode = encryptionMode;
            _package = CreatePackage(filename, workbookTitle, companyName, password);
            SetActiveWorksheet(worksheetName);
        }

        /// <summary>
        /// Reuses a worksheet whose name matches exactly; otherwise it adds one. Later WriteRow
        /// calls go to this sheet, and sheets selected earlier keep what was already written to
        /// them.
        /// </summary>
        public void SetActiveWorksheet(string worksheetName)
        {
            _activeWorksheet = _package.Workbook.Worksheets
                .FirstOrDefault(p => p.Name == worksheetName) ?? CreateWorksheet(_package, worksheetName);
        }

        /// <summary>
        /// Columns start at 1 and follow the order in which the row enumerates its cells. For
        /// example, three cells at rowNumber 2 land in A2, B2 and C2. Writing to the same rowNumber
        /// again overwrites those cells.
        /// </summary>
        public void WriteRow(Row dataRow, int rowNumber)
        {
            int columnIndex = 1;
            foreach (Cell cell in dataRow)
            {
                var worksheetCell = _activeWorksheet.Cells[rowNumber, columnIndex++];
                WriteCellValue(worksheetCell, cell);
            }
        }

        /// <summary>
        /// Rows are numbered from 1 in enumeration order, so a provider's first row (the header,
        /// for the providers here) becomes row 1. The file is saved when the using block disposes
        /// the service.
        /// </summary>
        public static void WriteFile(RowProvider rowProvider, string filename, string workbookTitle, string companyName, string worksheetName, SecureString password = null, EncryptionMode encryptionMode = EncryptionMode.ReadOnly)
        {
            using (var excelExportService = new ExcelExportService(filename, workbookTitle, companyName, worksheetName, password, encryptionMode))
            {
                int rowNumber = 1;
                foreach (Row row in rowProvider)
                {
                    excelExportService.WriteRow(row, rowNumber++);
                }
            }
        }

        /// <summary>
        /// The existing file is deleted first so that the package starts fresh instead of loading
        /// its contents. Errors from the delete are ignored.
        /// </summary>
        private ExcelPackage CreateEmptyExcelPackage(FileInfo file, string password)
        {
            try
            {
                if (file.Exists)
                {
                    file.Delete();
                }
            }
            catch { }

            ExcelPackage package = new ExcelPackage(file, password);
            // Walks from the highest position down so that each deletion leaves the lower
            // positions still to be deleted unchanged.
            for (int j = package.Workbook.Worksheets.Count; j > 0; j--)
            {
                package.Workbook.Worksheets.Delete(j - 1);
            }
            return package;
        }

        private ExcelPackage CreatePackage(string filename, string workbookTitle, string companyName, SecureString password)
        {
            // pinnedPassword is disposed when CreatePackage returns, after its Value has been
            // handed to the package constructor.
            using var pinnedPassword = new PinnedString(password);

            var fileInfo = new FileInfo(filename);
            var package = CreateEmptyExcelPackage(fileInfo, pinnedPassword.Value);
            var workbook = package.Workbook;
            workbook.Properties.Title = workbookTitle;
            workbook.Properties.Company = companyName;
            return package;
        }

        private ExcelWorksheet CreateWorksheet(ExcelPackage package, string worksheetName)
        {
            return package.Workbook.Worksheets.Add(worksheetName);
        }

        /// <summary>
        /// Excel number formats write the AM/PM designator as "AM/PM", not .NET's "tt". For
        /// example, "hh:mm tt" becomes "hh:mm AM/PM".
        /// </summary>
        private string GetExcelDateTimeExportStyle()
        {
            var tsFormat = DateFormatter.GetTimestampFormat();
            string dateFormat = tsFormat.Contains("tt")
                ? $"{tsFormat.Replace("tt", "AM/PM")}"
                : tsFormat;
            return dateFormat;
        }

        /// <summary>
        /// Picks how to write the value from dataCell.DataType. Any case that cannot produce a
        /// typed value sets fillValIfRan, and the raw value is then written unchanged below.
        /// </summary>
        private void WriteCellValue(ExcelRange worksheetCell, Cell dataCell)
        {
            object val = dataCell.Value;
            var fillValIfRan = false;

            switch (dataCell.DataType)
            {
                case CellDataType.DateTime:

                    bool debug = false;

                    string excelDateFormat = GetExcelDateTimeExportStyle();
                    // A format containing "zz" has an offset component, which an Excel number
                    // format cannot show. In that case the cell is formatted as text "@" and holds
                    // a formatted timestamp string instead of a date.
                    if (excelDateFormat.Contains("zz"))
                    {
                        debug = true;
                    }

                    if (debug)
                    {
                        worksheetCell.Style.Numberformat.Format = "@";
                        if (val is DateTimeOffset)
                        {
                            DateTimeOffset? vDate = (DateTimeOffset)val;
                            worksheetCell.Value = DateFormatter.ToTimestamp(vDate, "---");
                        }
                        else
                        {
                            worksheetCell.Value = val;
                        }
                    }
                    else
                    {
                        worksheetCell.Style.Numberformat.Format = excelDateFormat;

                        if (val is DateTimeOffset)
                        {
                            DateTimeOffset? vDate = (DateTimeOffset)val;
                            // Only the clock time is kept; the offset is dropped so that Excel
                            // stores a date value and displays it with excelDateFormat.
                            worksheetCell.Value = vDate.Value.DateTime;
                        }
                        else if (DateTime.TryParse(val as string, out DateTime parsedDate))
                        {
                            worksheetCell.Value = parsedDate;
                        }
                        else
                        {
                            fillValIfRan = true;
                        }
                    }
                    break;

                case CellDataType.Double:
                    // Only string values are parsed. For example, "42.5" is stored as the number
                    // 42.5, while "---" or a boxed number falls back to being written as is.
                    if (double.TryParse(val as string, out double parsedDouble))
                    {
                        worksheetCell.Value = parsedDouble;
                    }
                    else
                    {
                        fillValIfRan = true;
                    }
                    break;

                case CellDataType.Integer:
                    if (int.TryParse(val as string, out int parsedInt))
                    {
                        worksheetCell.Value = parsedInt;
                    }
                    else
                    {
                        fillValIfRan = true;
                    }
                    break;

                case CellDataType.Text:
                    worksheetCell.Value = val;
                    // The "@" format makes Excel treat the content as text, so values such as
                    // "007" keep their leading zeros.
                    worksheetCell.Style.Numberformat.Format = "@";
                    break;

                default:
                    fillValIfRan = true;
                    break;
            }

            if (fillValIfRan)
            {
                worksheetCell.Value = val;
            }

            // Bold and underline come from the cell's style whatever its data type, so header
            // cells are bolded here.
            worksheetCell.Style.Font.Bold = dataCell.Style.IsHeader;
            worksheetCell.Style.Font.UnderLine = dataCell.Style.IsUnderlined;
        }

        private void SavePackage()
        {
            // Dispose sets _package to null, so a second Dispose skips saving.
            if (_package == null) return;

            using var pinnedPassword = new PinnedString(_password);

            foreach (var worksheet in _package.Workbook.Worksheets)
            {
                // An empty worksheet has no used range (Dimension is null), so there is nothing to
                // autofit.
                if (worksheet.Dimension == null) continue;
                worksheet.Cells[worksheet.Dimension.Address].AutoFitColumns();
            }

            // With a null or empty password the workbook is saved without protection, whatever the
            // mode.
            if (!string.IsNullOrEmpty(pinnedPassword.Value))
            {
                switch (_encryptionMode)
                {
                    // Only the active worksheet, the one selected last, gets sheet protection. The
                    // workbook structure, windows and revisions are also locked with the same
                    // password. The file itself is not encrypted, so it still opens without the
                    // password.
                    case EncryptionMode.ReadOnly:
                        var protection = _activeWorksheet.Protection;
                        protection.AllowDeleteColumns = false;
                        protection.AllowFormatRows = false;
                        protection.AllowSort = false;
                        protection.AllowDeleteRows = false;
                        protection.AllowDeleteColumns = false;
                        protection.AllowInsertHyperlinks = false;
                        protection.AllowInsertRows = false;
                        protection.AllowInsertColumns = false;
                        protection.AllowAutoFilter = false;
                        protection.AllowPivotTables = false;
                        protection.AllowFormatCells = false;
                        protection.AllowEditScenarios = false;
                        protection.AllowEditObject = false;
                        protection.AllowSelectUnlockedCells = false;
                        protection.AllowSelectLockedCells = false;
                        protection.AllowFormatColumns = false;

                        protection.IsProtected = true;
                        protection.SetPassword(pinnedPassword.Value);

                        var wbProtection = _package.Workbook.Protection;
                        wbProtection.LockRevision = true;
                        wbProtection.LockStructure = true;
                        wbProtection.LockWindows = true;
                        wbProtection.SetPassword(pinnedPassword.Value);
                        break;

                    case EncryptionMode.Full:
                        // Encrypts the whole file, so the password is needed to open it.
                        _package.Encryption.Password = pinnedPassword.Value;
                        _package.Encryption.IsEncrypted = !string.IsNullOrEmpty(pinnedPassword.Value);
                        break;

                    default:
                        break;
                }
            }

            // Writes to the FileInfo given when the package was created.
            _package.Save();
        }

        #region IDisposable Implementation

        /// <summary>
        /// Saves before disposing the package. A second call finds _package null and does nothing.
        /// </summary>
        public void Dispose()
        {
            SavePackage();
            _package?.Dispose();
            _package = null;
            _activeWorksheet = null;
        }

        #endregion
    }
}
