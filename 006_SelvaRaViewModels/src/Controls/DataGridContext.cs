/*
 * Holds a data grid's column and row collections for binding. Each collection is registered with
 * WPF collection synchronization under its own lock object, so code that takes that lock can
 * change it off the UI thread. Derived classes raise DataChanged through OnDataChanged.
 */
using SelvaRa.Library;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace SelvaRa.ViewModels.Controls
{
    public class DataGridContext : Notifier
    {
        public event EventHandler DataChanged;

        protected readonly object ColumnsLock;
        protected readonly object RowsLock;


        public DataGridContext()
        {
            ColumnsLock = new object();
            Columns = new ObservableCollection<DGColumnContext>();
            BindingOperations.EnableCollectionSynchronization(Columns, ColumnsLock);

            RowsLock = new object();
            Rows = new ObservableCollection<DGRowContext>();
            BindingOperations.EnableCollectionSynchronization(Rows, RowsLock);
        }

        public ObservableCollection<DGColumnContext> Columns { get; }
        public ObservableCollection<DGRowContext> Rows { get; }

        public DGColumnContext GetColumn(int columnIndex)
        {
            // Matches on each column's stored ColumnIndex rather than its position in Columns, and
            // returns null when no column matches.
            return Columns.FirstOrDefault(p => p.ColumnIndex == columnIndex);
        }

        protected void OnDataChanged()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
