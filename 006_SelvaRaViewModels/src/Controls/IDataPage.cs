/*
 * Contract for a data page: property-change notifications, separate geography and data binding
 * events, and triggers for each.
 */
using System;
using System.ComponentModel;

namespace SelvaRa.ViewModels.Controls
{
    public interface IDataPage : INotifyPropertyChanged
    {
        event EventHandler GeographyBound;
        event EventHandler DataBound;

        bool IsActive { get; }
        bool SupportsArchiveData { get; }

        void BindData();

        void ReloadGeography();
    }
}
