/*
 * Kinds of test result numbered 0 to 3; Calculation is the default.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum TestResultType
    {
        Calculation,
        Result,
        Custom,
        Table
    }
}
