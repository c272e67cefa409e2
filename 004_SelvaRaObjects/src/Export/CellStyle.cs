/*
 * Describes how an exported cell is drawn, with three shared instances for plain, header and
 * underlined list-header cells.
 */
namespace SelvaRa.Objects.Export
{
    public class CellStyle
    {
        public static readonly CellStyle Default = new CellStyle();
        public static readonly CellStyle Header = new CellStyle( isHeader: true );
        public static readonly CellStyle ListHeader = new CellStyle( isHeader : true, isUnderlined: true );

        public bool IsHeader { get; }
        public bool IsUnderlined { get; }

        /// <summary>
        /// The parameterless form leaves both flags false, the same as Default.
        /// </summary>
        public CellStyle()
        {
        }

        public CellStyle( bool isHeader, bool isUnderlined = false )
        {
            this.IsHeader = isHeader;
            this.IsUnderlined = isUnderlined;
        }
    }
}
