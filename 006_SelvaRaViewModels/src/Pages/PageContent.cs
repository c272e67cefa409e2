using SelvaRa.Library;
using SelvaRa.ViewModels.Controls;
using System;

namespace SelvaRa.ViewModels.Pages
{
    /// <summary>
    /// Base of a page shown in the main work area. The bind manager loads the page's data and
    /// geography when it becomes active and keeps them current while it stays active.
    /// </summary>
    public abstract class PageContent : Notifier, IDataPage, IDisposable
    {
        public event EventHandler GeographyBound;
        public event EventHandler DataBound;

        protected readonly DataBindManager _bindManager;

        protected PageContent(string name, PageType type)
        {
            Name = name;
            Type = type;
            IsEnabled = true;
            SupportsArchiveData = false;
            _bindManager = new DataBindManager(this);
        }

        public string Name { get; }

        public PageType Type { get; }

        /// <summary>
        /// Set by the menu from the current user's permissions; a disabled page can't be shown.
        /// </summary>
        public bool IsEnabled
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value);
        }

        /// <summary>
        /// True while the page is the one shown; the bind manager replays pending loads when it
        /// turns true.
        /// </summary>
        public bool IsActive
        {
            get => GetNotifyProperty<bool>();
            set
            {
                if (SetNotifyProperty(value) && value)
                {
                    OnActivated();
                }
            }
        }

        public bool SupportsArchiveData
        {
            get => GetNotifyProperty<bool>();
            protected set => SetNotifyProperty(value);
        }

        /// <summary>
        /// Pages with editable settings report pending edits, which block leaving the page.
        /// </summary>
        public virtual bool HasUnsavedChanges()
        {
            return false;
        }

        public void BindData()
        {
            BindDataInternal();
            DataBound?.Invoke(this, EventArgs.Empty);
        }

        public void ReloadGeography()
        {
            ReloadGeographyInternal();
            GeographyBound?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnActivated()
        {
        }

        protected virtual void BindDataInternal()
        {
        }

        protected virtual void ReloadGeographyInternal()
        {
        }

        /// <summary>
        /// Reads the shared settings instance on every access instead of keeping a copy.
        /// </summary>
        protected Objects.Application.Settings.ActiveSettings Settings => Objects.Application.Settings.ActiveSettings.Instance;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _bindManager.Dispose();
            }
        }
    }
}
