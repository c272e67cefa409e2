/*
 * Two logical operators, AND and OR, among the search constants.
 */
namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum OperatorType
    {
        AND,
        OR
    }
}
