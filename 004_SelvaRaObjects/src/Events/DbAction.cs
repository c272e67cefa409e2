/*
 * Kinds of database change: Add, Modify and Delete, valued 0 to 2.
 */
namespace SelvaRa.Objects.Events
{
    public enum DbAction
    {
        Add,
        Modify,
        Delete
    }
}
