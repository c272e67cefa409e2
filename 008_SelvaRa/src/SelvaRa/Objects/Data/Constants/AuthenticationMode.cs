namespace SelvaRa.Objects.Data.Constants
{
    /// <summary>
    /// SelvaRa is 0, so it is the default authentication mode.
    /// </summary>
    public enum AuthenticationMode
    {
        SelvaRa = 0,
        ActiveDirectory = 1
    }
}
