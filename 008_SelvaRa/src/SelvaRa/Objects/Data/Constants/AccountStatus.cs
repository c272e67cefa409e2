/*
 * Account states; Active is 0, so it is the default value.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum AccountStatus
    {
        Active = 0,
        Disabled = 1,
        Lockout = 2,
        Retired = 3
    }
}
