/*
 * Edits the twelve prefix strings checked by SettingsValidation.ValidateExportPrefix, for one
 * settings source, as a settings group over ExportPrefixSettings. Each property writes straight
 * into the working copy _selected, raises its own change and reruns Validate. Validate checks all
 * twelve trimmed values and attaches errors per property name. ApplyValues copies the values
 * trimmed into the target, then revalidates and refreshes bindings. GetSettingsData and
 * SetSettingsData move the whole ExportPrefixSettings value to and from AppSettings without
 * trimming.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.Validation;
using System.Collections.Generic;

namespace SelvaRa.ViewModels.Pages.Configuration.Export
{
    public class ExportNamesVM : AppSettingsGroup<ExportPrefixSettings>
    {
        /// <summary>
        /// Passes only the group title, service and source to the base; the prefix group needs no
        /// further setup.
        /// </summary>
        public ExportNamesVM(ISettingsService service, AppSettingsSource source) :
            base(DsResources.Settings_DefaultExportPrefixes, service, source)
        {
        }

        #region Properties
        /// <summary>
        /// Every prefix property follows this pattern: the raw, untrimmed text goes into the
        /// working copy. Validate then rechecks all twelve, not just this one, so errors shown on
        /// the other fields are refreshed too.
        /// </summary>
        public string SampleResults
        {
            get
            {
                return _selected.SampleResults;
            }
            set
            {
                _selected.SampleResults = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string ProtocolResults
        {
            get
            {
                return _selected.ProtocolResults;
            }
            set
            {
                _selected.ProtocolResults = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string SampleResultsReports
        {
            get
            {
                return _selected.SampleResultsReports;
            }
            set
            {
                _selected.SampleResultsReports = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string Calibrations
        {
            get
            {
                return _selected.Calibrations;
            }
            set
            {
                _selected.Calibrations = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string Verifications
        {
            get
            {
                return _selected.Verifications;
            }
            set
            {
                _selected.Verifications = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string Validations
        {
            get
            {
                return _selected.Validations;
            }
            set
            {
                _selected.Validations = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string AnalyzerErrors
        {
            get
            {
                return _selected.AnalyzerErrors;
            }
            set
            {
                _selected.AnalyzerErrors = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string AnalyzerAudits
        {
            get
            {
                return _selected.AnalyzerAudits;
            }
            set
            {
                _selected.AnalyzerAudits = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string DataProAudits
        {
            get
            {
                return _selected.DataProAudits;
            }
            set
            {
                _selected.DataProAudits = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string SelvaRaErrors
        {
            get
            {
                return _selected.SelvaRaErrors;
            }
            set
            {
                _selected.SelvaRaErrors = value;
                OnPropertyChanged();
                Validate();
            }
        }

        public string SelvaRaAudits
        {
            get
            {
                return _selected.SelvaRaAudits;
            }
            set
            {
                _selected.SelvaRaAudits = value;
                OnPropertyChanged();
                Validate();
            }
        }

        /// <summary>
        /// Last of the twelve prefixes. A new prefix needs a property like this plus entries in
        /// SignalAll, Validate and ApplyValues, or it will not refresh, be checked or be copied.
        /// </summary>
        public string AuditTrailReports
        {
            get
            {
                return _selected.AuditTrailReports;
            }
            set
            {
                _selected.AuditTrailReports = value;
                OnPropertyChanged();
                Validate();
            }
        }
        #endregion

        /// <summary>
        /// Raises each prefix by name so bound fields reread the working copy, for example after
        /// ApplyValues.
        /// </summary>
        protected override void SignalAll()
        {
            OnPropertyChanged(nameof(SampleResults));
            OnPropertyChanged(nameof(ProtocolResults));
            OnPropertyChanged(nameof(SampleResultsReports));
            OnPropertyChanged(nameof(Calibrations));
            OnPropertyChanged(nameof(Verifications));
            OnPropertyChanged(nameof(Validations));
            OnPropertyChanged(nameof(AnalyzerErrors));
            OnPropertyChanged(nameof(AnalyzerAudits));
            OnPropertyChanged(nameof(DataProAudits));
            OnPropertyChanged(nameof(SelvaRaErrors));
            OnPropertyChanged(nameof(SelvaRaAudits));
            OnPropertyChanged(nameof(AuditTrailReports));
        }

        /// <summary>
        /// Validation uses the trimmed value while the working copy keeps what was typed; for
        /// example, "  LOG " is checked as "LOG". A null prefix stays null through ?.Trim() and is
        /// passed on as null. Values are read through the properties, so this always checks
        /// _selected, whatever ApplyValues was given.
        /// </summary>
        protected override void Validate()
        {
            SettingsValidation.ValidateExportPrefix(SampleResults?.Trim(), out IEnumerable<string> errors);
            // The errors from each check are set under that property's name, so each field shows
            // only its own errors.
            SetErrors(errors, nameof(SampleResults));

            SettingsValidation.ValidateExportPrefix(ProtocolResults?.Trim(), out errors);
            SetErrors(errors, nameof(ProtocolResults));

            SettingsValidation.ValidateExportPrefix(SampleResultsReports?.Trim(), out errors);
            SetErrors(errors, nameof(SampleResultsReports));

            SettingsValidation.ValidateExportPrefix(Calibrations?.Trim(), out errors);
            SetErrors(errors, nameof(Calibrations));

            SettingsValidation.ValidateExportPrefix(Verifications?.Trim(), out errors);
            SetErrors(errors, nameof(Verifications));

            SettingsValidation.ValidateExportPrefix(Validations?.Trim(), out errors);
            SetErrors(errors, nameof(Validations));

            SettingsValidation.ValidateExportPrefix(AnalyzerErrors?.Trim(), out errors);
            SetErrors(errors, nameof(AnalyzerErrors));

            SettingsValidation.ValidateExportPrefix(AnalyzerAudits?.Trim(), out errors);
            SetErrors(errors, nameof(AnalyzerAudits));

            SettingsValidation.ValidateExportPrefix(DataProAudits?.Trim(), out errors);
            SetErrors(errors, nameof(DataProAudits));

            SettingsValidation.ValidateExportPrefix(SelvaRaErrors?.Trim(), out errors);
            SetErrors(errors, nameof(SelvaRaErrors));

            SettingsValidation.ValidateExportPrefix(SelvaRaAudits?.Trim(), out errors);
            SetErrors(errors, nameof(SelvaRaAudits));

            SettingsValidation.ValidateExportPrefix(AuditTrailReports?.Trim(), out errors);
            SetErrors(errors, nameof(AuditTrailReports));
        }

        /// <summary>
        /// Trims each prefix as it is copied, so the target holds no leading or trailing
        /// whitespace; a null stays null.
        /// </summary>
        protected override void ApplyValues(ExportPrefixSettings source, ref ExportPrefixSettings target)
        {
            target.SampleResults = source.SampleResults?.Trim();
            target.ProtocolResults = source.ProtocolResults?.Trim();
            target.SampleResultsReports = source.SampleResultsReports?.Trim();
            target.Calibrations = source.Calibrations?.Trim();
            target.Verifications = source.Verifications?.Trim();
            target.Validations = source.Validations?.Trim();
            target.AnalyzerErrors = source.AnalyzerErrors?.Trim();
            target.AnalyzerAudits = source.AnalyzerAudits?.Trim();
            target.DataProAudits = source.DataProAudits?.Trim();
            target.SelvaRaErrors = source.SelvaRaErrors?.Trim();
            target.SelvaRaAudits = source.SelvaRaAudits?.Trim();
            target.AuditTrailReports = source.AuditTrailReports?.Trim();

            // Revalidates the working copy after the copy, then refreshes every prefix binding.
            Validate();
            SignalAll();
        }

        /// <summary>
        /// A new group starts from a default-constructed ExportPrefixSettings.
        /// </summary>
        protected override ExportPrefixSettings CreateNew()
        {
            return new ExportPrefixSettings();
        }

        /// <summary>
        /// Returns the settings' ExportPrefixes as is, without the trimming that ApplyValues does.
        /// </summary>
        protected override ExportPrefixSettings GetSettingsData(AppSettings settings)
        {
            return settings.ExportPrefixes;
        }

        /// <summary>
        /// Writes the whole prefix value into the settings in one assignment.
        /// </summary>
        protected override void SetSettingsData(AppSettings settings, ExportPrefixSettings value)
        {
            settings.ExportPrefixes = value;
        }

        /// <summary>
        /// LocalPc needs no permission, User and Default need their own prefix permissions, and any
        /// other source falls through to None.
        /// </summary>
        protected override Permission GetRequiredPermission()
        {
            var permission = Permission.None;

            switch (_source)
            {
                case AppSettingsSource.LocalPc:
                    permission = Permission.None;
                    break;
                case AppSettingsSource.User:
                    permission = Permission.CustomizeUserExportPrefix;
                    break;
                case AppSettingsSource.Default:
                    permission = Permission.SetDefaultExportPrefix;
                    break;
            }

            return permission;
        }
    }
}
