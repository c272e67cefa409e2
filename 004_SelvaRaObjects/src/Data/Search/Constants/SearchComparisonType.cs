/*
 * Comparison kinds for search conditions, with NONE as the default 0 and AND and OR also listed.
 */
namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum SearchComparisonType
    {
        NONE,
        LES,
        LEQ,
        EQU,
        GEQ,
        GRT,
        NEQ,
        BETWEEN,
        OUTSIDE,
        CONTAINS,
        NOT_CONTAINS,
        IS_CONTAINED,
        IS_NOT_CONTAINED,
        AND,
        OR
    }
}
