/*
 * Read-only nullable error code and acknowledgement flag for an imported error record.
 */
namespace SelvaRa.Objects.Data.Interfaces
{
    public interface IErrorImportRecord
    {
        int? ErrorCode { get; }
        bool IsAcknowledged { get; }
    }
}
