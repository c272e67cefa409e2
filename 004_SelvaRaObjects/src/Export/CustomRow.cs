/*
 * Stores a sparse row of export cells keyed by column index, and appends each new cell at the
 * current column count.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Export
{
    public class CustomRow : Row
    {
        private Dictionary<int, Cell> _cells = new Dictionary<int, Cell>();
        public override Cell this[int index]
        {
            get
            {
                // A missing index leaves cell null, so unset columns read as Cell.Empty instead of
                // throwing.
                this._cells.TryGetValue(index, out var cell);
                return cell ?? Cell.Empty;
            }
            set
            {
                this._cells[index] = value;
            }
        }

        /// <summary>
        /// The width runs from index zero to the highest key, so keys 0 and 3 give 4 columns even
        /// though only two cells are stored.
        /// </summary>
        public override int ColumnCount => this._cells.Keys.Count == 0 ? 0 : this._cells.Keys.Max() + 1;

        public override IEnumerator<Cell> GetEnumerator()
        {
            for (var i = 0; i < this.ColumnCount; ++i)
            {
                yield return this[i];
            }
        }

        public void Add(Cell cell)
        {
            // Appending after a gap fills the next index past the highest key, not the gap.
            this[this.ColumnCount] = cell;
        }

        public void Add(object value, CellStyle style, CellDataType dataType = CellDataType.Default)
        {
            this[this.ColumnCount] = new Cell(value, style, dataType);
        }
    }
}
