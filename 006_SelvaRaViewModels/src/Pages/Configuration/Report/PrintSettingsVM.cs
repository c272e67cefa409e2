/*
 * Edits print options for one settings source as a settings group over PrintOptions. Four checkbox
 * properties and the orientation choice read and write the working copy _selected directly and
 * raise their own change. The orientation is exposed as one of three selectable items matched on
 * the stored enum value. ShowDataGuardOptions is read from the global ActiveSettings instead of
 * the working copy. ApplyValues copies the five option values and refreshes every binding.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.Configuration.Report
{
    public class PrintSettingsVM : AppSettingsGroup<PrintOptions>
    {
        /// <summary>
        /// Builds the orientation choices once, in display order Portrait, BestFit, Landscape, each
        /// labelled through EnumNames.
        /// </summary>
        public PrintSettingsVM(ISettingsService service, AppSettingsSource source) : 
                base(DsResources.Settings_PrintOptions, service, source)
        {
            AvailableOrientations = new List<SelectableItem<PrintOrientation>>
            {
                CreateOrientation(PrintOrientation.Portrait),
                CreateOrientation(PrintOrientation.BestFit),
                CreateOrientation(PrintOrientation.Landscape)
            }.AsReadOnly();
        }

        public bool IsTwoSidedPrintingDisabled
        {
            get
            {
                return _selected.IsTwoSidedPrintingDisabled;
            }
            set
            {
                _selected.IsTwoSidedPrintingDisabled = value;
                OnPropertyChanged();
            }
        }

        public bool IncludeSignatureBlockInReport
        {
            get
            {
                return _selected.IncludeSignatureBlockInReport;
            }
            set
            {
                _selected.IncludeSignatureBlockInReport = value;
                OnPropertyChanged();
            }
        }

        public bool FillSignatureLine
        {
            get
            {
                return _selected.FillSignatureLine;
            }
            set
            {
                _selected.FillSignatureLine = value;
                OnPropertyChanged();
            }
        }

        public bool FillBlankCommentLine
        {
            get
            {
                return _selected.FillBlankCommentLine;
            }
            set
            {
                _selected.FillBlankCommentLine = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Not part of PrintOptions, so this group neither copies nor saves it; SignalAll raises it
        /// so the view rereads the current global flag.
        /// </summary>
        public bool ShowDataGuardOptions => ActiveSettings.Instance.IsDataGuardEnabled;

        public IEnumerable<SelectableItem<PrintOrientation>> AvailableOrientations { get; }

        /// <summary>
        /// Finds the item whose Value equals the stored orientation; a stored value outside the
        /// three choices yields null. The setter stores only the item's Value.
        /// </summary>
        public SelectableItem<PrintOrientation> Orientation
        {
            get
            {
                return AvailableOrientations.FirstOrDefault(p => p.Value == _selected.Orientation);
            }
            set
            {
                _selected.Orientation = value.Value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raises each option by name, so a new option needs an entry here as well as in
        /// ApplyValues.
        /// </summary>
        protected override void SignalAll()
        {
            OnPropertyChanged(nameof(IsTwoSidedPrintingDisabled));
            OnPropertyChanged(nameof(IncludeSignatureBlockInReport));
            OnPropertyChanged(nameof(Orientation));
            OnPropertyChanged(nameof(FillSignatureLine));
            OnPropertyChanged(nameof(FillBlankCommentLine));
            OnPropertyChanged(nameof(ShowDataGuardOptions));
        }

        /// <summary>
        /// Copies the options field by field onto the target instance rather than replacing it,
        /// then refreshes the bindings.
        /// </summary>
        protected override void ApplyValues(PrintOptions source, ref PrintOptions target)
        {
            target.IsTwoSidedPrintingDisabled = source.IsTwoSidedPrintingDisabled;
            target.IncludeSignatureBlockInReport = source.IncludeSignatureBlockInReport;
            target.Orientation = source.Orientation;
            target.FillSignatureLine = source.FillSignatureLine;
            target.FillBlankCommentLine = source.FillBlankCommentLine;

            SignalAll();
        }

        protected override PrintOptions CreateNew()
        {
            return new PrintOptions();
        }

        /// <summary>
        /// Hands the settings' PrintOptions over as is; SetSettingsData below writes a value back
        /// in one assignment.
        /// </summary>
        protected override PrintOptions GetSettingsData(AppSettings settings)
        {
            return settings.PrintOptions;
        }

        protected override void SetSettingsData(AppSettings settings, PrintOptions value)
        {
            settings.PrintOptions = value;
        }

        /// <summary>
        /// LocalPc needs no permission, User and Default need their own print permissions, and any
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
                    permission = Permission.CustomizeUserPrintOptions;
                    break;
                case AppSettingsSource.Default:
                    permission = Permission.SetDefaultPrintOptions;
                    break;
            }

            return permission;
        }

        private SelectableItem<PrintOrientation> CreateOrientation(PrintOrientation orientation)
        {
            return new SelectableItem<PrintOrientation>(orientation, EnumNames.GetName(orientation));
        }
    }
}
