using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.ViewModels.Controls;

namespace SelvaRa.ViewModels.Pages.Configuration
{
    /// <summary>
    /// Settings group over one part of the <see cref="AppSettings"/> of a source. _stored holds the
    /// values as last read or saved, _selected the values being edited; both are separate
    /// instances, filled through ApplyValues.
    /// </summary>
    public abstract class AppSettingsGroup<T> : SettingsGroup
    {
        protected readonly ISettingsService _service;
        protected readonly AppSettingsSource _source;
        protected T _selected;
        protected T _stored;

        protected AppSettingsGroup(string header, ISettingsService service, AppSettingsSource source)
            : base(header)
        {
            _service = service;
            _source = source;
            _selected = CreateNew();
            _stored = CreateNew();
            BindData();
        }

        #region Overrides

        public override bool IsReadOnly => !ActiveSettings.Instance.HasPermission(GetRequiredPermission());

        public override bool HasChanges => !Equals(_selected, _stored);

        public override bool MatchesDefaults => Equals(_selected, CreateNew());

        /// <summary>
        /// Reads the source's settings again; the edits are dropped.
        /// </summary>
        public override void BindData()
        {
            var data = GetSettingsData(_service.FetchAppSettings(_source)) ?? CreateNew();
            ApplyValues(data, ref _stored);
            ApplyValues(data, ref _selected);
            Validate();
            SignalAll();
            SignalCanExecuteChanges();
        }

        protected override void ResetToDefaults()
        {
            ApplyValues(CreateNew(), ref _selected);
            Validate();
            SignalCanExecuteChanges();
        }

        protected override void UndoChanges()
        {
            ApplyValues(_stored, ref _selected);
            Validate();
            SignalCanExecuteChanges();
        }

        /// <summary>
        /// Writes the edited values into the source's current settings, so the fields of other
        /// groups are kept, and saves them for the signed-in user.
        /// </summary>
        protected override bool SaveChanges()
        {
            if (!CanSave())
            {
                return false;
            }

            // A copy is saved, so later edits don't change the settings the service holds.
            var value = CreateNew();
            ApplyValues(_selected, ref value);
            var currentSettings = _service.FetchAppSettings(_source);
            SetSettingsData(currentSettings, value);

            var success = _service.SaveAppSettings(_source, currentSettings, ActiveSettings.Instance.CurrentUser, null);
            if (success)
            {
                ApplyValues(value, ref _stored);
                ApplyValues(value, ref _selected);
            }
            else
            {
                DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError, null, true);
            }

            SignalCanExecuteChanges();
            return success;
        }

        protected override void CurrentUserChanged()
        {
            base.CurrentUserChanged();
            SignalCanExecuteChanges();
        }

        #endregion

        #region Group members

        /// <summary>
        /// Copies the values of source into target (both of them this group's part only).
        /// </summary>
        protected abstract void ApplyValues(T source, ref T target);

        /// <summary>
        /// A new instance holding the default values.
        /// </summary>
        protected abstract T CreateNew();

        protected abstract T GetSettingsData(AppSettings settings);

        protected abstract void SetSettingsData(AppSettings settings, T value);

        /// <summary>
        /// The permission that lets the current user edit this group for its source.
        /// </summary>
        protected abstract Permission GetRequiredPermission();

        /// <summary>
        /// Raises the change of every bound property.
        /// </summary>
        protected abstract void SignalAll();

        protected virtual void Validate()
        {
        }

        #endregion
    }
}
