/*
 * Exposes a read-only integer action id for an imported audit record.
 */
namespace SelvaRa.Objects.Data.Interfaces
{
    public interface IAuditImportRecord
    {
        int ActionId { get; }
    }
}
