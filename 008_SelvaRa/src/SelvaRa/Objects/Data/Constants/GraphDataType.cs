/*
 * Flag set of values to graph; bit 3 (value 8) is not assigned, and RCond starts at 16.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using System;

    [Flags]
    public enum GraphDataType
    {
        None = 0,
        Toc = 1 << 0,
        Tc = 1 << 1,
        Ic = 1 << 2,
        RCond = 1 << 4,
        Temp = 1 << 5,
        TCond = 1 << 6
    }
}
