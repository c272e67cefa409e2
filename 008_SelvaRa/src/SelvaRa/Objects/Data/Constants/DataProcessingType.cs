/*
 * Data processing kinds: Backup (0, the default), Archive and Import.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum DataProcessingType
    {
        Backup = 0,
        Archive = 1,
        Import = 2
    }
}
