/*
 * Minimal contract for edit items, exposing only a read-only description.
 */
namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public interface IEditItem
    {
        string Description { get; }
    }
}
