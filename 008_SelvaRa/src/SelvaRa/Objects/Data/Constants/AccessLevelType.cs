/*
 * Access scopes from Global (0) through Region, Site and Location to Analyzer (4).
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum AccessLevelType
    {
        Global = 0,
        Region = 1,
        Site = 2,
        Location = 3,
        Analyzer = 4
    }
}
