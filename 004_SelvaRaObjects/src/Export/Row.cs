using System.Collections;
using System.Collections.Generic;

namespace SelvaRa.Objects.Export
{
    /// <summary>
    /// Represents a row in a CSV file. Use this class to extend its functionality for custom needs.
    /// </summary>
    public abstract class Row : IEnumerable<Cell>
    {
        /// <summary>
        /// Gets an empty row.
        /// </summary>
        public static readonly Row Empty = new EmptyRow();

        /// <summary>
        /// Gets or sets the column at <paramref name="index"/>.
        /// </summary>
        /// <param name="index">The index of the column to get/set.</param>
        /// <returns>The cell at <paramref name="index"/>.</returns>
        public abstract Cell this[ int index ] { get; set; }

        /// <summary>
        /// Gets the number of columns a row has based on the values of the row's cell collection.
        /// </summary>
        public abstract int ColumnCount { get; }

        /// <summary>
        /// Returns an enumerator that iterates through the collection of <see cref="Cell">cells</see>.
        /// </summary>
        /// <returns>An enumerator that iterates through the collection of <see cref="Cell">cells</see>.</returns>
        public abstract IEnumerator<Cell> GetEnumerator();

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Shared empty row: it has zero columns, every index reads Cell.Empty, and writes are
        /// ignored so the shared instance never changes.
        /// </summary>
        private class EmptyRow : Row
        {
            public override Cell this[int index]
            {
                get => Cell.Empty;
                set
                {
                }
            }
            public override int ColumnCount => 0;

            public override IEnumerator<Cell> GetEnumerator()
            {
                // Ends at once, so enumeration yields no cells.
                yield break;
            }
        }
    }
}
