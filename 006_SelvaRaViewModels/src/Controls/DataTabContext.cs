/*
 * Makes a tab whose data and geography loading are done by overridable hooks. Each public entry
 * point runs its hook and then raises the matching event, so listeners get DataBound or
 * GeographyBound only after the override returns. The tab creates a DataBindManager on itself,
 * disposes it with the tab, and reads settings from the shared ActiveSettings instance.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data;
using System;
using System.ComponentModel;

namespace SelvaRa.ViewModels.Controls
{
    public class DataTabContext : TabContext, IDisposable, IDataPage, INotifyPropertyChanged
    {
        public event EventHandler GeographyBound;
        public event EventHandler DataBound;

        protected readonly DataBindManager _bindManager;

        public DataTabContext(string header) : base(header)
        {
            _bindManager = new DataBindManager(this);
            // Archive data is off by default; only derived classes can switch it on, because the
            // setter is protected.
            SupportsArchiveData = false;
        }

        public bool SupportsArchiveData
        {
            get => this.GetNotifyProperty<bool>(nameof(SupportsArchiveData));
            protected set => this.SetNotifyProperty(value, Notifier.NotifyType.Changed, nameof(SupportsArchiveData));
        }

        public void BindData()
        {
            BindDataInternal();
            // The event is raised after BindDataInternal returns; if the hook throws, no DataBound
            // is raised.
            DataBound?.Invoke(this, EventArgs.Empty);
        }

        public void ReloadGeography()
        {
            ReloadGeographyInternal();
            GeographyBound?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void BindDataInternal()
        {
        }

        protected virtual void ReloadGeographyInternal()
        {
        }

        /// <summary>
        /// An override that does not call this base leaves the bind manager undisposed.
        /// </summary>
        public virtual void Dispose()
        {
            _bindManager.Dispose();
        }

        protected Objects.Application.Settings.ActiveSettings Settings
        {
            get
            {
                return Objects.Application.Settings.ActiveSettings.Instance;
            }
        }
    }
}
