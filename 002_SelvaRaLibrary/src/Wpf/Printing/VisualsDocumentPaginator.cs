/*
 * Turns a list of visuals into printable pages sized for the printer chosen in a PrintDialog. The
 * constructor wraps each visual once, scaling non-UIElements through a Viewbox. GetPage then
 * attaches a timestamp footer to the stored page, lays it out at the centered origin and returns
 * it. Page size and origin are read from the dialog's print ticket and the queue's capabilities on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using SelvaRa.Library.Wpf.Printing;
using System.Printing;
using System.Windows.Threading;

namespace SelvaRa.Library.Wpf.Printing
{
    public class VisualsDocumentPaginator : DocumentPaginator
    {
        private List<Visual> _document;
        private PrintDialog _dialog;
        private PrintCapabilities _capabilities;
        private List<PageVisual> _pages;
        private string _timestampFormat;
        /// <summary>
        /// Taken once at construction, so every page carries the same timestamp however late it is
        /// fetched.
        /// </summary>
        private DateTime _date = DateTime.Now;

        public VisualsDocumentPaginator(List<Visual> document, PrintDialog dialog, Stretch stretch, string? timestampFormat)
        {
            _document = document;
            _dialog = dialog;
            _capabilities = _dialog.PrintQueue.GetPrintCapabilities();
            _pages = new List<PageVisual>();
            _timestampFormat = timestampFormat ?? "yyyy-MM-dd HH:mm:ss";

            foreach (var oldPage in _document)
            {
                var page = oldPage;
                // Plain visuals have no layout of their own; the VisualHost gives them one and the
                // Viewbox scales it by the requested stretch. UIElements are used as they are.
                if (page is not UIElement)
                {
                    var host = new VisualHost();
                    host.Add(page);
                    page = new Viewbox
                    {
                        Stretch = stretch,
                        Child = host
                    };
                }

                _pages.Add(new PageVisual(page));
            }
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // Indexes at or past the count return DocumentPage.Missing. A negative index reaches
            // the list indexer and throws.
            if (pageNumber < _pages.Count)
            {
                var size = PageSize;
                var origin = Origin;
                var page = _pages[pageNumber];

                // Create a grid to hold the page and footer text
                var grid = new Grid();
                // Auto, star and auto columns; only the first is filled, holding the timestamp at
                // the bottom left inside the 15-unit side and bottom margins.
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                grid.Margin = new System.Windows.Thickness(15, 0, 15, 15);

                // Add the timestamp to the grid
                var timestampText = new TextBlock();
                timestampText.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                timestampText.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                timestampText.Text = _date.ToString(_timestampFormat);

                grid.Children.Add(timestampText);

                // Add the footer to the page
                page.PageFooter = grid;

                // Measure and arrange the page and footer before using it
                page.Measure(PageSize);
                // Measured and arranged at the page size, then laid out at once, so the page is
                // complete before DocumentPage captures it.
                page.Arrange(new System.Windows.Rect(origin, size));
                page.UpdateLayout();

                return new DocumentPage(page);
            }

            return DocumentPage.Missing;
        }

        public override bool IsPageCountValid
        {
            get { return true; }
        }

        public override int PageCount
        {
            get { return _pages.Count; }
        }

        Point Origin
        {
            get
            {
                if (_dialog.PrintTicket.PageOrientation == PageOrientation.Landscape
                    || _dialog.PrintTicket.PageOrientation == PageOrientation.ReverseLandscape)
                {
                    // Centers the page on the media as (media extent - page extent) / 2 per axis;
                    // a 790-wide page on 816-wide media starts at 13. In landscape, the media
                    // width feeds y and the media height feeds x.
                    var y = (_capabilities.OrientedPageMediaWidth.GetValueOrDefault() - PageSize.Height) / 2;
                    var x = (_capabilities.OrientedPageMediaHeight.GetValueOrDefault() - PageSize.Width) / 2;
                    return new Point(x, y);
                }

                var vy = (_capabilities.OrientedPageMediaHeight.GetValueOrDefault() - PageSize.Height) / 2;
                var vx = (_capabilities.OrientedPageMediaWidth.GetValueOrDefault() - PageSize.Width) / 2;

                return new Point(vx, vy);
            }
        }

        public override System.Windows.Size PageSize
        {
            get
            {
                if (_dialog.PrintTicket.PageOrientation == PageOrientation.Landscape
                    || _dialog.PrintTicket.PageOrientation == PageOrientation.ReverseLandscape)
                {
                    if (_capabilities.PageImageableArea != null)
                    {
                        // The printable area less 10 units in each dimension, with width and
                        // height swapped in landscape. An 800x1000 area gives 790x990 in portrait
                        // and 990x790 in landscape.
                        return new Size(_capabilities.PageImageableArea.ExtentHeight - 10.0,
                                            _capabilities.PageImageableArea.ExtentWidth - 10.0);
                    }
                }
                else
                {
                    if (_capabilities.PageImageableArea != null)
                    {
                        return new Size(_capabilities.PageImageableArea.ExtentWidth - 10.0,
                                            _capabilities.PageImageableArea.ExtentHeight - 10.0);
                    }
                }

                // With no imageable area known, the page size is 0x0.
                return new System.Windows.Size();
            }

            // Assignments are ignored; the size always comes from the printer.
            set
            {
            }
        }

        public override IDocumentPaginatorSource? Source
        {
            get
            {
                return null;
            }
        }
    }
}
