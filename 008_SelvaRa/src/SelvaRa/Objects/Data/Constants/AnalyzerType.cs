namespace SelvaRa.Objects.Data.Constants
{
    /// <summary>
    /// The underscores exist because identifiers cannot start with a digit; Dynamic is the type
    /// used for SelvaRa import sources.
    /// </summary>
    public enum AnalyzerType
    {
        None = 0,
        M9 = 1,
        M500 = 2,
        M5310C = 3,
        M9e = 4,
        FHRLe = 5,
        FHRL = 6,
        _900 = 7,
        _5310C = 8,
        CheckPoint = 9,
        Dynamic = 10,
        M500e = 11
    }
}
