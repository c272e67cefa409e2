/*
 * Import result holder with a read-only name, a support-item flag and an ImportResult.
 */
namespace SelvaRa.Objects.Import.Common
{
    public interface IImportResultContainer
    {
        string Name { get; }
        bool IsSupportItem { get; }
        ImportResult ImportResult { get; }
    }
}
