/*
 * Contract for records carrying a nullable integer CRC that can be read and set.
 */
namespace SelvaRa.Objects.Data
{
    public interface ICrcRecord
    {
        int? Crc { get; set; }
    }
}
