/*
 * Keeps a data page's geography and data in step with application-wide events, and avoids
 * reloading pages that are not active. The constructor hooks the page's bind-complete and
 * property-change events plus six EventBus events. Each bus handler funnels into RebindGeography,
 * RebindData or RebindAll, and these reload only when the page is active. Otherwise a pending flag
 * stays set, and when the page's IsActive turns true the property-change handler replays the
 * pending reloads. Dispose removes every subscription made in the constructor.
 */
using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.ViewModels.Controls;
using SelvaRa.ViewModels.Data;
using System;
using System.ComponentModel;

namespace SelvaRa.ViewModels.Controls
{
    public class DataBindManager : IDisposable
    {
        /// <summary>
        /// The page being managed; all reloads and bind-complete notifications go through it.
        /// </summary>
        private IDataPage _content;

        public DataBindManager(IDataPage content)
        {
            _content = content;
            _content.GeographyBound += OnGeographyBindingComplete;
            _content.DataBound += OnDataBoundingComplete;
            _content.PropertyChanged += HandleIsSelectedChanged;

            EventBus.DataSourceChanged += HandleDataSourceChanged;
            EventBus.DataUpdated += HandleDataModified;
            EventBus.CurrentUserChanged += HandleCurrentUserChanged;
            EventBus.GeographyUpdated += HandleGeographyUpdated;
            EventBus.DisplaySettingsUpdated += HandleDisplaySettingsUpdated;
            EventBus.RefreshRequested += HandleFullRefresh;

            // Both flags start set so that the first activation of the page loads geography and
            // data.
            IsGeographyUpdatePending = true;
            IsDataUpdatePending = true;

            // Display-setting changes cause no reload unless a caller opts in; the other three
            // triggers default to on.
            RebindOnSettingChanged = false;
            RebindOnGeographyChanged = true;
            RebindOnDataUpdated = true;
            RebindOnDataSourceChanged = true;
        }

        public bool RebindOnSettingChanged { get; set; }
        public bool RebindOnGeographyChanged { get; set; }
        public bool RebindOnDataUpdated { get; set; }
        public bool RebindOnDataSourceChanged { get; set; }

        /// <summary>
        /// These flags are set before a reload is attempted and cleared by the bind-complete
        /// handlers. The archive flag replaces the data flag when the source is not a database and
        /// the page supports archive data.
        /// </summary>
        private bool IsGeographyUpdatePending { get; set; }
        private bool IsDataUpdatePending { get; set; }
        private bool IsArchiveUpdatePending { get; set; }
        
        public bool IsSourceDatabase
        {
            get { return DataSourceManager.IsSourceDatabase; }
        }

        private void OnGeographyBindingComplete(object sender, EventArgs e)
        {
            // Only database sources clear this flag, which matches RebindGeography setting it only
            // for database sources.
            if (IsSourceDatabase)
            {
                IsGeographyUpdatePending = false;
            }
        }

        private void OnDataBoundingComplete(object sender, EventArgs e)
        {
            // Example: a non-database source with archive support clears the archive flag; every
            // other combination clears the data flag.
            if (IsSourceDatabase == false && _content.SupportsArchiveData)
            {
                IsArchiveUpdatePending = false;
            }
            else
            {
                IsDataUpdatePending = false;
            }
        }

        private void HandleIsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to IsActive changing to true; deactivation and other properties are
            // ignored.
            if (e.PropertyName == nameof(_content.IsActive) 
                && _content.IsActive)
            {
                // Example: a database source gets DataUpdated while the page is inactive.
                // RebindData sets IsDataUpdatePending but skips BindData, so on activation this
                // branch calls RebindData again and the DataBound handler clears the flag.
                if (IsSourceDatabase || _content.SupportsArchiveData == false)
                {
                    if (IsGeographyUpdatePending)
                    {
                        RebindGeography();
                    }
                    if (IsDataUpdatePending)
                    {
                        RebindData();
                    }
                }
                else if (IsArchiveUpdatePending)
                {
                    // On a non-database source, an archive page reloads everything once after a
                    // data-source change.
                    RebindAll();
                }
            }
        }

        private void HandleCurrentUserChanged(object sender, EventArgs e)
        {
            RebindAll();
        }

        private void HandleDataModified(object sender, EventArgs e)
        {
            if (IsSourceDatabase && RebindOnDataUpdated)
            {
                RebindData();
            }
        }

        private void HandleDataSourceChanged(object sender, EventArgs e)
        {
            if (RebindOnDataSourceChanged)
            {
                // Arms the archive flag so that RebindAll reaches RebindData for archive pages,
                // which otherwise have no pending data flag to act on.
                IsArchiveUpdatePending = _content.SupportsArchiveData;
                RebindAll();
            }
        }

        private void HandleGeographyUpdated(object sender, EventArgs e)
        {
            if (IsSourceDatabase && RebindOnGeographyChanged)
            {
                RebindGeography();
            }
        }

        private void HandleDisplaySettingsUpdated(object sender, EventArgs e)
        {
            if (RebindOnSettingChanged)
            {
                // Set here because RebindData sets it only for database sources. This way a
                // non-database page without archive support that is inactive now still reloads on
                // its next activation.
                IsDataUpdatePending = true;
                RebindData();
            }
        }

        private void HandleFullRefresh(object sender, EventArgs e)
        {
            RebindAll();
        }

        protected void RebindAll()
        {
            // For databases both parts are marked stale; for other sources the existing flags
            // decide whether data is reloaded.
            if (IsSourceDatabase)
            {
                IsGeographyUpdatePending = true;
                IsDataUpdatePending = true;
            }

            // A geography reload is always attempted, but the method itself still skips inactive
            // pages.
            RebindGeography();

            if (IsDataUpdatePending || IsArchiveUpdatePending)
            {
                RebindData();
            }
        }

        public void RebindGeography()
        {
            if (IsSourceDatabase)
            {
                IsGeographyUpdatePending = true;
            }

            // Inactive pages are not reloaded; the flag set above carries the work to the next
            // activation.
            if (_content.IsActive)
            {
                try
                {
                    _content.ReloadGeography();
                }
                catch (Exception)
                {
                    // Failures are shown to the user instead of propagating. Only the
                    // GeographyBound handler clears the pending flag, so the flag stays set unless
                    // that event was raised.
                    DialogEventBus.ShowError(this,
                        Localization.DsResources.Error_FetchFailed);
                }
            }
        }

        public void RebindData()
        {
            if (IsSourceDatabase)
            {
                IsDataUpdatePending = true;
            }

            if (_content.IsActive)
            {
                try
                {
                    _content.BindData();
                }
                catch (Exception e)
                {
                    // Unlike the geography path, this path logs the exception with the page's
                    // runtime type before showing the error dialog.
                    Log.Error($"Error during {_content.GetType()}.RebindData()", e);
                    DialogEventBus.ShowError(this,
                        Localization.DsResources.Error_FetchFailed);
                }
            }
        }

        public void Dispose()
        {
            // Removes exactly the handlers added in the constructor; until this runs, the bus
            // events keep references to this instance.
            _content.GeographyBound -= OnGeographyBindingComplete;
            _content.DataBound -= OnDataBoundingComplete;
            _content.PropertyChanged -= HandleIsSelectedChanged;

            EventBus.DataSourceChanged -= HandleDataSourceChanged;
            EventBus.DataUpdated -= HandleDataModified;
            EventBus.CurrentUserChanged -= HandleCurrentUserChanged;
            EventBus.GeographyUpdated -= HandleGeographyUpdated;
            EventBus.DisplaySettingsUpdated -= HandleDisplaySettingsUpdated;
            EventBus.RefreshRequested -= HandleFullRefresh;
        }
    }
}
