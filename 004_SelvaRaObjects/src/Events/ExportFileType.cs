/*
 * Export output kind: Document (0) or Image (1).
 */
namespace SelvaRa.Objects.Events
{
    public enum ExportFileType
    {
        Document,
        Image
    }
}
