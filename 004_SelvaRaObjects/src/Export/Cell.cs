namespace SelvaRa.Objects.Export
{
    /// <summary>
    /// Represents a cell in a CSV file.
    /// </summary>
    public class Cell
    {
        /// <summary>
        /// Gets an empty cell.
        /// </summary>
        public static readonly Cell Empty = new Cell( string.Empty, CellDataType.Default );
        
        /// <summary>
        /// Gets the value of the cell.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Gets the indicated data type to stylize the output based off the excel conventions of data types.
        /// </summary>
        public CellDataType DataType { get; }

        /// <summary>
        /// Gets the style of the cell.
        /// </summary>
        public CellStyle Style { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cell"/> class.
        /// </summary>
        /// <param name="value">The value of this cell.</param>
        /// <param name="dataType">The indicated data type to stylize the output based off the excel conventions of data types.</param>
        public Cell( object value, CellDataType dataType = CellDataType.Default )
        {
            // A cell built without a style always gets the shared default style.
            this.Value = value;
            this.DataType = dataType;
            this.Style = CellStyle.Default;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cell"/> class.
        /// </summary>
        /// <param name="value">The value of this cell.</param>
        /// <param name="style">The style of this cell.</param>
        /// <param name="dataType">The indicated data type to stylize the output based off the excel conventions of data types.</param>
        public Cell( object value, CellStyle style, CellDataType dataType = CellDataType.Default )
        {
            this.Value = value;
            this.DataType = dataType;
            this.Style = style;
        }
    }
}
