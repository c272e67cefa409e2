/*
 * Selects whether a date comparison uses the day alone or both day and time.
 */
namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum DateComparisonType
    {
        Day_Only,
        Day_And_Time
    }
}
