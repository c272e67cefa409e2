/*
 * Static events through which view models ask any subscriber to reload the UI, edit filters, show
 * import results or pick an image. Each helper raises its event only when a handler exists;
 * otherwise the call does nothing.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Import.Common;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Data.Filters;
using System;
using System.Collections.Generic;

namespace SelvaRa.ViewModels.Events
{
    public class ReloadUiEventArgs : EventArgs
    {
        public ReloadUiEventArgs(bool forceLogin = false)
        {
            ForceLogin = forceLogin;
        }

        public bool ForceLogin { get; }
    }

    public static class ViewModelEventBus
    {
        public static event EventHandler<ReloadUiEventArgs> ReloadUIRequested;
        public static event EventHandler<FilterDialogEventArgs> EditFiltersRequested;
        public static event EventHandler<ImportResultsEventArgs> ShowImportResultsRequested;
        public static event EventHandler<DialogVMEventArgs> SelectImageRequested;

        /// <summary>
        /// Returns args.DialogResult after the handlers run, so a handler must set it before it
        /// returns. Without subscribers, the caller gets the value the args started with.
        /// </summary>
        public static bool? ShowFilterDialog(object caller, FilterDialogEventArgs args)
        {
            EditFiltersRequested?.Invoke(caller, args);
            return args.DialogResult;
        }
        public static void ReloadUI(object caller, bool forceLogin = false) => ReloadUIRequested?.Invoke(caller, new ReloadUiEventArgs(forceLogin));
        public static void ShowImportResults(IEnumerable<IImportResultContainer> files)
        {
            // Raised with a null sender, unlike the other helpers.
            ShowImportResultsRequested?.Invoke(null, new ImportResultsEventArgs(files));
        }

        public static void SelectImage(object caller, ImageSelectionDialogViewModel imageSelection)
        {
            var args = new DialogVMEventArgs(imageSelection);
            SelectImageRequested?.Invoke(caller, args);
        }
    }
}
