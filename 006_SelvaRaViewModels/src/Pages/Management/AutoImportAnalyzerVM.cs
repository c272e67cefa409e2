/*
 * Holds one auto-import analyzer entry that is keyed by an IP address, and fills in its type,
 * serial number and display name by contacting the device. Setting IP through the property runs
 * Test. Test validates the address, pings it, asks the import service for the analyzer's details
 * and looks up the name in the analyzer table. A failure becomes a validation error on IP and
 * resets the fields to "---". AnalyzerChanged fires only when Test detects a different type or
 * serial number. The owning page calls SetAnalyzerLicenseErrorEnabled to flag entries beyond the
 * license count.
 */
using SelvaRa.Library;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Management {
    public class AutoImportAnalyzerVM : ValidatedNotifier {
        /// <summary>
        /// Parsed form of IP, written only by ValidateIP; Test reads it right after a successful
        /// validation, and it is null whenever the last validation failed.
        /// </summary>
        private IPAddress _ipAddress;

        public event EventHandler AnalyzerChanged;

        /// <summary>
        /// Stores the address with NotifyType.None, bypassing the IP setter so construction never
        /// pings; the address is still validated, so a blank entry starts with an invalid-address
        /// error.
        /// </summary>
        public AutoImportAnalyzerVM(string ipAddress = "") {
            SetNotifyProperty(ipAddress, NotifyType.None, nameof(IP));
            ValidateIP(ipAddress);

            AnalyzerName = "---";
            Type = null;
            SerialNumber = "---";
        }

        /// <summary>
        /// Copies the detected fields and IP without running validation or Test, so the copy starts
        /// with no errors; IsSelected is not copied.
        /// </summary>
        public AutoImportAnalyzerVM(AutoImportAnalyzerVM template) {
            AnalyzerName = template.AnalyzerName;
            Type = template.Type;
            SerialNumber = template.SerialNumber;
            SetNotifyProperty(template.IP, NotifyType.None, nameof(IP));
        }

        public string TypeString {
            get {
                return Type.HasValue ? EnumNames.GetName(Type.Value) : "---";
            }
        }

        public AnalyzerType? Type {
            get { return GetNotifyProperty<AnalyzerType?>(); }
            set {
                // TypeString is derived from Type, so its change notification is raised only when
                // Type actually changes.
                if (SetNotifyProperty(value)) {
                    OnPropertyChanged(nameof(TypeString));
                }
            }
        }

        public string AnalyzerName {
            get { return GetNotifyProperty<string>(); }
            set { SetNotifyProperty(value); }
        }

        public string SerialNumber {
            get { return GetNotifyProperty<string>(); }
            set { SetNotifyProperty(value); }
        }

        public string IP {
            get { return GetNotifyProperty<string>(); }
            set {
                // Each real change of address runs a synchronous connection test under a wait
                // cursor; setting the same value again does nothing.
                if (SetNotifyProperty(value)) {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Test();
                    Mouse.OverrideCursor = null;
                }
            }
        }

        public bool IsSelected {
            get { return GetNotifyProperty<bool>(); }
            set { SetNotifyProperty(value); }
        }

        private bool ValidateIP(string ipAddress) {
            _ipAddress = null;
            string error = null;

            // Requires exactly four dot-separated parts before parsing, because IPAddress.TryParse
            // also accepts shorter IPv4 forms such as "10.1"; a null address makes the
            // null-conditional yield null, which is not 4, so it is invalid too.
            var isValid = ipAddress?.Split('.').Length == 4
                          && IPAddress.TryParse(ipAddress, out _ipAddress);
            if (!isValid) {
                error = Localization.DsResources.Error_InvalidIPAddress;
            }

            // A null error clears any earlier invalid-address message on IP.
            SetErrors(error, nameof(IP));
            return isValid;
        }

        /// <summary>
        /// Returns true in every path; the outcome is reported only through the errors on IP and
        /// the detected fields.
        /// </summary>
        public bool Test() {
            var error = string.Empty;

            if (ValidateIP(IP)) {
                var ping = new Ping();
                // Blocks up to 1500 ms; only a successful reply leads to querying the analyzer for
                // its details.
                var reply = ping.Send(_ipAddress, 1500);
                var success = reply.Status == IPStatus.Success;

                ImportAnalyzer details = null;
                if (success) {
                    details = M500ImportService.GetAnalyzerDetails(_ipAddress);
                }

                if (details != null) {
                    // Computed before the assignments below, so the event reports a change of
                    // identity, not a repeated detection of the same device.
                    var produceChanged = !(Type == details.Type && SerialNumber == details.SerialNumber);

                    Type = details.Type;
                    SerialNumber = details.SerialNumber;

                    var analyzerService = new AnalyzerDataService();
                    // The name comes from the table row matching both serial number and numeric
                    // type id; a device with no such row shows "---".
                    AnalyzerName = StringFormat.FallbackIfNull(analyzerService.FetchAllAnalyzers()
                        .Where(p => p.SerialNumber == details.SerialNumber
                            && p.AnalyzerTypeId == (int)details.Type)
                        .FirstOrDefault()?.AnalyzerName, "---");

                    if (produceChanged) {
                        AnalyzerChanged?.Invoke(this, EventArgs.Empty);
                    }

                } else {
                    error = DsResources.Error_AnalyzerNotFound;
                }

                SetErrors(error, nameof(IP));
            } else {
                // An invalid address clears any license error; error stays empty on this path, so
                // the previous type, serial and name are kept.
                SetAnalyzerLicenseErrorEnabled(false);
            }

            if (!string.IsNullOrEmpty(error)) {
                Type = null;
                SerialNumber = "---";
                AnalyzerName = "---";
            }
            return true;
        }

        /// <summary>
        /// Sets or clears the license-limit message on Type and SerialNumber together, so both
        /// fields show it at once.
        /// </summary>
        internal void SetAnalyzerLicenseErrorEnabled(bool enabled)
        {
            var error = enabled
                    ? DsResources.Error_NumberOfAnalyzersExceeded
                    : null;
            SetErrors(error, nameof(Type));
            SetErrors(error, nameof(SerialNumber));
        }
    }
}
