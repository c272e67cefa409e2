/*
 * Location levels with negative values -1, -2 and -3, and no PropertyInfo attributes.
 */
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Constants
{
	public enum LocationPropertyType
    {
		Location = -1,
		Site = -2,
		Region = -3
	}
}
