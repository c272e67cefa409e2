/*
 * Sort choice of None, Ascending or Descending; None is the default value 0.
 */
namespace SelvaRa.Objects.Data.Search.Constants
{
    public enum OrderByType
    {
        None,
        Ascending,
        Descending
    }
}
