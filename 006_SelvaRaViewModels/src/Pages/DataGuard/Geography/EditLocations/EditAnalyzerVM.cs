/*
 * Wraps one Analyzer model for the analyzer list, exposing its display fields and whether data is
 * recorded for it. The display properties read the model directly, so after the model changes
 * SignalChanged must be called to refresh bindings.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using System;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public class EditAnalyzerVM : Notifier, IEditItem
    {
        public EditAnalyzerVM(bool hasData, Analyzer analyzer)
        {
            // Fixed when the view model is created; ReloadList sets it from the protocol-data
            // lookup.
            HasData = hasData;
            Analyzer = analyzer;
        }

        internal Analyzer Analyzer { get; }

        #region Notifiable Properties        
        public string Description
        {
            get
            {
                // Example: a formatted analyzer text plus " - North" when the name is "North";
                // with a blank name only the formatted text is shown.
                var name = String.IsNullOrWhiteSpace(Analyzer.AnalyzerName) ? string.Empty : " - " + Analyzer.AnalyzerName;
                return StringFormat.Analyzer(Analyzer) + name;
            }
        }
        public bool HasData { get; }
        public string AnalyzerName { get { return Analyzer.AnalyzerName; } }
        public string AnalyzerType { get { return EnumNames.GetName(Analyzer.AnalyzerTypeEnum); } }
        public string SerialNumber { get { return Analyzer.SerialNumber; } }
        #endregion

        #region Overrides
        /// <summary>
        /// Equality is by value (serial, type id, name), so list lookups such as IndexOf and Remove
        /// match any entry with the same values, not only the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var vm = obj as EditAnalyzerVM;
            return vm != null &&
                   Analyzer.SerialNumber == vm.Analyzer.SerialNumber &&
                   Analyzer.AnalyzerTypeId == vm.Analyzer.AnalyzerTypeId &&
                   Analyzer.AnalyzerName == vm.Analyzer.AnalyzerName;
        }

        /// <summary>
        /// The hash combines the same three fields Equals compares, so it changes when they are
        /// edited.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -1522736217;
            hashCode = hashCode * -1521134295 + Analyzer.AnalyzerTypeId.GetHashCode();
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Analyzer.SerialNumber);
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(Analyzer.AnalyzerName);
            return hashCode;
        }
        #endregion

        /// <summary>
        /// The model has no notifications these properties can forward, so this raises all four of
        /// them.
        /// </summary>
        public void SignalChanged()
        {
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(AnalyzerName));
            OnPropertyChanged(nameof(AnalyzerType));
            OnPropertyChanged(nameof(SerialNumber));
        }
    }
}
