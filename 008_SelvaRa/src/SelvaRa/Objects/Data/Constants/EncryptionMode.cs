/*
 * Two encryption modes, ReadOnly (0, the default) and Full (1).
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum EncryptionMode
    {
        ReadOnly = 0,
        Full = 1
    }
}
