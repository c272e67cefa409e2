/*
 * Cell value kinds for export, with Default as value 0.
 */
using System;

namespace SelvaRa.Objects.Export
{
    public enum CellDataType
    {
        Default,
        Text,
        Integer,
        Double,
        DateTime
    }
}
