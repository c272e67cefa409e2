using System.Collections.Generic;
using SelvaRa.Library;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.ViewModels.Pages.Management
{
    /// <summary>
    /// View Model for the error page (application errors and device error history)
    /// </summary>
    public class ErrorPageVM : PageContent
    {
        public ErrorPageVM()
            : base(DsResources.Errors, PageType.Errors)
        {
            SupportsArchiveData = true;
            SelvaRaErrors = new AppErrorListVM();
            DeviceErrors = new DeviceErrorHistoryListVM { IsSelected = true };
        }

        public AppErrorListVM SelvaRaErrors { get; }
        public DeviceErrorHistoryListVM DeviceErrors { get; }
    }

    /// <summary>
    /// View Model an analyzer error; developed to be binding-safe on comparisons and make data-to-display translation explicit
    /// </summary>
    public class AnalyzerErrorVM : Notifier
    {
        public AnalyzerErrorVM(DeviceErrorHistory error)
        {
            ErrorHistoryID = error.DeviceErrorHistoryId;

            var analyzer = error.Analyzer;
            var analyzerType = analyzer.AnalyzerTypeEnum;
            var history = analyzer.GetHistoryAtEvent(error.EventDate.Value.LocalDateTime);

            Date = SelvaRa.Objects.Formatting.DateFormatter.ToTimestamp(error.EventDate, KnownFormat.DoubleDash);
            AnalyzerName = analyzer.AnalyzerName;
            AnalyzerType = SelvaRa.Objects.Formatting.EnumNames.GetName(analyzerType);
            AnalyzerSN = analyzer.SerialNumber;
            ErrorCode = (error.ErrorCode?.ToString()).FallbackIfNull(KnownFormat.DoubleDash);
            AckDate = SelvaRa.Objects.Formatting.DateFormatter.ToTimestamp(error.AcknowledgedDate, KnownFormat.DoubleDash);
            if(ActiveSettings.Instance.IsDataGuardEnabled)
                AckBy = error.AcknowledgedBy.FallbackIfNull(KnownFormat.DoubleDash);
            Region = (history?.Region?.Description).FallbackIfNull(KnownFormat.DoubleDash);
            Site = (history?.Site?.Description).FallbackIfNull(KnownFormat.DoubleDash);
            Location = (history?.Location?.Description).FallbackIfNull(KnownFormat.DoubleDash);

            var details = new List<DetailItem>();
            var debug = new List<DetailItem>();

            switch (analyzerType)
            {
                case Objects.Data.Constants.AnalyzerType.M500:
                case Objects.Data.Constants.AnalyzerType.M500e:
                    {
                        void AddDetail(string label, object value) => details.Add(new DetailItem(label, value));
                        void AddDebug(string label, object value) => debug.Add(new DetailItem(label, value));

                        AddDebug(DsResources.InstanceId, error.InstanceId);
                        var moduleName = error.Module == null ? M500Resources.ErrorModule_DUC : error.Module.ToLocalized(Objects.Data.Constants.ResourceKeySource.M500);
                        AddDetail(DsResources.Module, moduleName);
                        AddDetail(DsResources.ProtocolMode, error.ProtocolMode);
                    }
                    break;

                case Objects.Data.Constants.AnalyzerType.M9:
                case Objects.Data.Constants.AnalyzerType.M9e:
                case Objects.Data.Constants.AnalyzerType.M5310C:
                    {
                        var moduleName = error.Module.ToLocalized(Objects.Data.Constants.ResourceKeySource.M9).FallbackIfNull(KnownFormat.DoubleDash);
                        var errorInfo = Services.Codes.M9ErrorCodes.GetErrorMessage(error.ErrorCode);

                        void AddDetail(string label, object value) => details.Add(new DetailItem(label, value));
                        void AddDebug(string label, object value) => debug.Add(new DetailItem(label, value));

                        AddDetail(DsResources.Severity, error.Severity);
                        AddDetail(DsResources.ErrorDescription, errorInfo.Description);
                        AddDebug(DsResources.Module, moduleName);
                        AddDebug(DsResources.Task, error.TaskName.FallbackIfNull(KnownFormat.DoubleDash));
                        AddDebug(DsResources.File, error.FileName.FallbackIfNull(KnownFormat.DoubleDash));
                        AddDebug(DsResources.Line, string.IsNullOrEmpty(error.FileName) ? null : error.LineNumber.FallbackIfNull(KnownFormat.DoubleDash));
                    }
                    break;
                case Objects.Data.Constants.AnalyzerType.CheckPoint:
                    {
                        void AddDetail(string label, object value) => details.Add(new DetailItem(label, value));
                        AddDetail(DsResources.ErrorDescription, SelvaRa.Objects.Formatting.EnumNames.GetName((Objects.Data.Constants.CheckPoint.CheckPointError)error.ErrorCode.Value));
                    }
                    break;
                default:
                    {
                        void AddDetail(string label, object value) => details.Add(new DetailItem(label, value));
                        void AddDebug(string label, object value) => debug.Add(new DetailItem(label, value));
                        AddDebug(string.Empty, KnownFormat.DoubleDash);
                        AddDetail(string.Empty, KnownFormat.DoubleDash);
                    }
                    break;
            }

            Details = details.AsReadOnly();
            Debug = debug.AsReadOnly();
        }

        public int ErrorHistoryID { get; }
        public string Date { get; }
        public string AnalyzerName { get; }
        public string AnalyzerType { get; }
        public string AnalyzerSN { get; }
        public string ErrorCode { get; }
        public string Region { get; }
        public string Site { get; }
        public string Location { get; }
        public IEnumerable<DetailItem> Details { get; }
        public IEnumerable<DetailItem> Debug { get; }

        public string Severity { get; }
        public string AckDate { get; }
        public string AckBy { get; }
        public string StatusId { get; }
    }

    /// <summary>
    /// View Model for displaying relevant error debug/detail info for InstanceID/Module combos
    /// </summary>
    public class DetailItem
    {
        public DetailItem(string label, object value)
        {
            if (!string.IsNullOrEmpty(label))
                Label = SelvaRa.Objects.Formatting.StringFormat.FormatLabel(label);
            Value = SelvaRa.Objects.Formatting.StringFormat.FallbackIfNull(value, SelvaRa.Library.KnownFormat.DoubleDash);
        }

        public string Label { get; }
        public string Value { get; }
    }
}
