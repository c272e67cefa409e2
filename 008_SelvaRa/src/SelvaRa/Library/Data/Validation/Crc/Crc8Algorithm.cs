/*
 * Lists the CRC-8 algorithms available; only one, Crc8, is defined.
 */
namespace SelvaRa.Library.Data.Validation.Crc
{
    public enum Crc8Algorithm
    {
        Crc8
    }
}
