/*
 * Analyzer families, with Unknown as 0 and so the default.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum AnalyzerFamily
    {
        Unknown = 0,
        MSeries = 1,
        M500Series = 2,
        FHSeries = 3,
        NHSeries = 4,
        CPSeries = 5
    }
}
