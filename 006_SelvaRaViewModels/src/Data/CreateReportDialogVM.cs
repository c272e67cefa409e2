/*
 * Base view model for report-creation dialogs, holding the report name, header, count and filter
 * text, and validating the name every time it is set. Validation gathers the length and character
 * errors into one list and publishes it for ReportName, so the binding shows every current problem
 * together.
 */
using SelvaRa.Library;
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SelvaRa.ViewModels.Data
{
    public class CreateReportDialogVM : DialogViewModel
    {
        private const int MaxReportNameLength = 50;
        /// <summary>
        /// Matches any character other than letters, digits, underscore, space, dot, @, parentheses
        /// and hyphen, so suffixed names such as base_(2) pass.
        /// </summary>
        private static readonly Regex ReportNameRegexPattern = new Regex(@"[^\w\x20\.@\(\)-]");

        public CreateReportDialogVM(string title) : base(title)
        {
        }

        public string ReportName
        {
            get => GetNotifyProperty<string>();
            set
            {
                SetNotifyProperty(value, NotifyType.Immediate);
                // Runs after the value is stored, so an invalid name is kept and flagged rather
                // than rejected.
                ValidateReportName(value);
            }
        }
        public string DialogHeader
        {
            get => GetNotifyProperty<string>();
            set => SetNotifyProperty(value, NotifyType.Immediate);
        }
        public string Count { get; set; }
        public string Filters { get; set; }

        private void ValidateReportName(string value)
        {
            List<string> reportNameErrors = new List<string>();
            string fieldName = DsResources.ReportName;

            if (!StringValidation.ValidateLength(value, 1, MaxReportNameLength, out string errorMessage, fieldName, required: false))
            {
                reportNameErrors.Add(errorMessage);
            }

            if (!StringValidation.ValidateInvalidCharacters(value, ReportNameRegexPattern, out errorMessage, fieldName))
            {
                reportNameErrors.Add(errorMessage);
            }

            SetErrors(reportNameErrors, nameof(ReportName));
        }
    }
}
