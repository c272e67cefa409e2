namespace SelvaRa.Objects.Application
{
    /// <summary>
    /// A feature that an activation key can unlock.
    /// </summary>
    public enum SoftwareFeature
    {
        DataGuard = 1
    }
}
