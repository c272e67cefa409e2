/*
 * Clock formats, each defined member carrying a FormatString time pattern; Undefined has none.
 */
using SelvaRa.Objects.Data.Attributes;

namespace SelvaRa.Objects.Data.Constants
{
    public enum TimeFormatType
    {
        Undefined = 0,
        [FormatString("HH:mm")]
        _24Hour = 1,
        /// <summary>
        /// hh gives hours 1 to 12, and tt adds the AM/PM designator.
        /// </summary>
        [FormatString("hh:mm tt")]
        _12Hour = 2
    }
}
