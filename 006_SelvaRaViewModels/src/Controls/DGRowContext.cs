/*
 * Stores a grid row's cells sparsely by column index and exposes them as a dense sequence.
 * UpdateCell writes into a private dictionary wrapper that raises collection-change events.
 * Enumeration fills every gap up to the highest index with one shared empty cell. Cells returns
 * the wrapper itself, so a binding that observes it through INotifyCollectionChanged sees each
 * update.
 */
using SelvaRa.Library;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace SelvaRa.ViewModels.Controls
{
    public class DGRowContext : Notifier
    {
        public DGRowContext()
        {
            _cells = new CellDictionary();
        }

        public IEnumerable<DGCellContext> Cells => _cells;

        public void UpdateCell(int columnIndex, DGCellContext cell)
        {
            // An existing cell at that index is overwritten; the wrapper's indexer decides whether
            // the change is reported as Replace or Reset.
            _cells[columnIndex] = cell;
        }

        private CellDictionary _cells;

        private class CellDictionary : IEnumerable<DGCellContext>, INotifyCollectionChanged
        {
            private Dictionary<int, DGCellContext> _cells;

            public CellDictionary()
            {
                _cells = new Dictionary<int, DGCellContext>();
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public DGCellContext this[int columnIndex]
            {
                get
                {
                    _cells.TryGetValue(columnIndex, out var context);
                    // A missing index reads as EmptyCell, never as null.
                    return context ?? EmptyCell;
                }
                set
                {
                    // Replace is reported for an index inside the current length, with EmptyCell as
                    // the old item when there was none; a longer sequence is reported as Reset.
                    var colCount = _cells.Count == 0 ? 0 : _cells.Keys.Max() + 1;
                    // Example: with cells at 0 and 2, colCount is 3, so setting index 1 reports
                    // Replace at index 1 with EmptyCell as the old item, while setting index 5
                    // reports Reset.
                    var action = columnIndex < colCount ? NotifyCollectionChangedAction.Replace : NotifyCollectionChangedAction.Reset;
                    // The previous cell is read before the write so that the Replace event can
                    // carry it.
                    _cells.TryGetValue(columnIndex, out var oldValue);

                    _cells[columnIndex] = value;
                    if (action == NotifyCollectionChangedAction.Reset)
                        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action));
                    else
                        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action, value, oldValue ?? EmptyCell, columnIndex));
                }
            }

            public System.Collections.Generic.IEnumerator<DGCellContext> GetEnumerator()
            {
                // The length is the highest key plus one, not the number of entries; keys {0, 3}
                // yield four cells, and the middle two are EmptyCell.
                var colCount = _cells.Count == 0 ? 0 : _cells.Keys.Max() + 1;

                for (var colIndex = 0; colIndex < colCount; colIndex++)
                {
                    _cells.TryGetValue(colIndex, out var context);
                    yield return context ?? EmptyCell;
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// A single shared instance fills every gap in every row; it has a null value and
            /// centred alignment.
            /// </summary>
            public static readonly DGCellContext EmptyCell = new DGCellContext(null, HorizontalAlignment.Center);
        }
    }
}
