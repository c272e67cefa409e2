/*
 * Application kinds, None (0) being the default, numbered up to 3.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum AppType
    {
        None = 0,
        DataPro2 = 1,
        DataPro900 = 2,
        SelvaRa = 3,
    }
}
