/*
 * Identifies which import service handles a source, with None as 0.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum ImportServiceType
    {
        None = 0,
        DP2 = 1,
        M500 = 2,
        FHRL = 3,
        M9 = 4,
        NH = 5,
        CP = 6,
        SelvaRa = 7,
        DP900 = 8
    }
}
