/*
 * Flag set of graph modes with no zero member; both modes together give 3.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using System;

    [Flags]
    public enum GraphMode
    {
        DataComparison = 1,
        AnalyzerComparison = 2
    }
}
