#region Using Directives

using System;
using System.ComponentModel;
using System.Printing;
using System.Windows.Documents;

#endregion

namespace SelvaRa.Library.Wpf.Printing
{
    /// <summary>
    /// <see cref="IPrintPreviewDataContext"/> is an interface used for the property controls that exist in the print preview <see cref="Window"/>
    /// opened when invoking <see cref="IPrintScalable.Print(bool, double, bool, double, bool, double)"/>. Contains commands for Printing, Pdf Creation, 
    /// and Different page alignments.
    /// </summary>
    public interface IPrintPreviewDataContext : INotifyPropertyChanged
    {
        /// <summary>
        /// Event that is called when the document is updated.
        /// </summary>
        event Action DocumentUpdatedEvent;

        /// <summary>
        /// Command to Create a Pdf of the current document...
        /// </summary>
        RelayCommand PrintPDFCommand { get; }

        /// <summary>
        /// Command to Print the current document.
        /// </summary>
        RelayCommand SendToPrinterCommand { get; }

        /// <summary>
        /// Command to change the <see cref="PageOrientation"/> of the document.
        /// </summary>
        RelayCommand<PageOrientation> SelectOrientationCommand { get; }

        /// <summary>
        /// Gets the current Paginator that is derived from <see cref="DocumentPaginator"/>, which is the same <see cref="DocumentPaginator"/> passed to the
        /// <see cref="PrintPreview"/> constructor.
        /// </summary>
        DocumentPaginator Document { get; }

        /// <summary>
        /// Gets the current <see cref="PageOrientation"/>.
        /// </summary>
        PageOrientation Orientation { get; }
    }
}
