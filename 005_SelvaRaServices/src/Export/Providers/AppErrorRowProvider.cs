/*
 * Turns application error records into export rows: a header row, one row per error, then
 * Row.Empty. A null error produces the header through the same AddData sequence, so labels and
 * values line up. The operator and acknowledged-by columns appear only while DataGuard is enabled
 * in the active settings.
 */
using System.Collections.Generic;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Export;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Services.Export.Providers
{
    public class AppErrorRowProvider : RowProvider
    {
        private IEnumerable<AppError> _errors;

        public AppErrorRowProvider(IEnumerable<AppError> errors)
        {
            _errors = errors;
        }

        private Row CreateErrorRow(AppError error = null)
        {
            bool isHeader = error == null;
            if (isHeader) error = new AppError();

            CustomRow row = new CustomRow();

            // Header rows hold only labels in Text cells; data rows hold the value with the
            // requested type.
            void AddData(string header, object value, CellDataType dataType)
            {
                if (isHeader)
                {
                    row.Add(header, CellStyle.Header, CellDataType.Text);
                }
                else
                {
                    row.Add(value, CellStyle.Default, dataType);
                }
            }

            AddData(DsResources.Timestamp, DateFormatter.ToTimestamp(error.Timestamp, "---"), CellDataType.DateTime);
            AddData(DsResources.ComputerName, StringFormat.FallbackIfNull(error.ComputerName, "---"), CellDataType.Text);
            // Read for every row, so the header and data columns match only if the setting does
            // not change during enumeration.
            if (ActiveSettings.Instance.IsDataGuardEnabled)
            {
                AddData(DsResources.OperatorName, error.UserFullName, CellDataType.Text);
            }
            // Typed Integer, but a null code becomes "---", which fails int.TryParse, so Excel
            // writes that string as is.
            AddData(DsResources.ErrorCode, StringFormat.FallbackIfNull(error.ErrorCode, "---"), CellDataType.Integer);
            AddData(DsResources.ErrorMessage, StringFormat.AppErrorMessage(error, "---"), CellDataType.Text);
            // Unlike Timestamp, the acknowledged date is typed Text, so Excel keeps it as the
            // formatted string.
            AddData(DsResources.AcknowledgedDate, DateFormatter.ToTimestamp(error.AckDate, "---"), CellDataType.Text);
            if (ActiveSettings.Instance.IsDataGuardEnabled)
            {
                AddData(DsResources.AcknowledgedBy, error.AckBy, CellDataType.Text);
            }
            return row;
        }

        /// <summary>
        /// Runs lazily and enumerates _errors again each time the provider is enumerated.
        /// </summary>
        public override IEnumerator<Row> GetEnumerator()
        {
            yield return CreateErrorRow();

            foreach (AppError error in _errors)
            {
                yield return CreateErrorRow(error);
            }

            yield return Row.Empty;
        }
    }
}
