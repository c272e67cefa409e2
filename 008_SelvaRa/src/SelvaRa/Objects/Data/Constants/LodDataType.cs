/*
 * Flag set of limit conditions stored in a short; four bits are used, so a combined value reaches
 * at most 15.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using System;

    [Flags]
    public enum LodDataType : short
    {
        None = 0,
        TOC_Less_Than_Point_03 = 1 << 0, // 1
        TOC_Less_Than_4 = 1 << 1, // 2
        RCond_Greater_Than_60 = 1 << 2, // 4
        TCond_Greater_Than_38 = 1 << 3 // 8
    }
}
