/*
 * Lists date display formats, each tagged with the .NET date format pattern it uses.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using Attributes;

    public enum DateFormatType
    {
        /// <summary>
        /// Undefined carries no FormatString, so GetAttributeOfType returns null for it.
        /// </summary>
        Undefined = 0,

        [FormatString("dd-MM-yy")]
        StdDayMonthYear = 1,

        [FormatString("dd-MM-yyyy")]
        LongDayMonthYear = 2,

        [FormatString("MM-dd-yy")]
        StdMonthDayYear = 3,

        [FormatString("MM-dd-yyyy")]
        LongMonthDayYear = 4,

        [FormatString("yy-MM-dd")]
        StdYearMonthDay = 5,

        [FormatString("yyyy-MM-dd")]
        LongYearMonthDay = 6,

        [FormatString("dd MMM yyyy")] 
        DayAbrvTextMonthYear = 7,

        [FormatString("dd MMMM yyyy")] 
        DayFullTextMonthYear = 8
    }
}
