/*
 * Enumerates the kinds of value a filter item can hold.
 */
namespace SelvaRa.ViewModels.Data.Filters
{
    public enum FilterValueType
    {
        Date,
        Text,
        Integer,
        Decimal,
        Boolean,
        List
    }
}
