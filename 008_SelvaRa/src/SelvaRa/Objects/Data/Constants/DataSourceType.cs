/*
 * Database sources, numbered from Master as 0 to Dpldb as 5.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum DataSourceType
    {
        Master = 0,
        HvdsDb = 1,
        HvdsArchiveViewDb = 2,
        HvdsArchiveDb = 3,
        HvdsStageDb = 4,
        Dpldb = 5
    }
}
