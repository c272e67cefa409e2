/*
 * Wraps one error record for the list, turning its fields into display strings once in the
 * constructor, with "---" for missing values, and adds a selection flag.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.ViewModels.Pages.Management
{
    public class AppErrorVM : Library.Notifier
    {
        public AppErrorVM(AppError error)
        {
            AppError = error;
            // The record must be non-null because it is dereferenced right away.
            AppErrorId = error.AppErrorId;

            Date = DateFormatter.ToTimestamp(error.Timestamp, "---");
            ComputerName = error.ComputerName;
            Operator = error.UserFullName;
            ErrorCode = error.ErrorCode.ToString();

            ErrorMessage = StringFormat.AppErrorMessage(error, "---");

            // The "---" fallback for a missing acknowledgement is what
            // AppErrorListVM.CanAckSelected tests for.
            AckDate = DateFormatter.ToTimestamp(error.AckDate, "---");
            AckBy = StringFormat.FallbackIfNull(error.AckBy, "---");
        }

        internal AppError AppError { get; }

        public int AppErrorId { get; }

        public string Date { get; }

        public string ComputerName { get; }

        public string Operator { get; }

        public string ErrorCode { get; }

        public string ErrorMessage { get; }

        public string AckDate { get; }

        public string AckBy { get; }

        /// <summary>
        /// Read by SelectedAppErrors to collect the checked rows of the loaded page.
        /// </summary>
        public bool IsSelected
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value, NotifyType.Internal);
        }
    }
}
