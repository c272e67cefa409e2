/*
 * Signature origins numbered 0 to 4; None is the zero default.
 */
namespace SelvaRa.Objects.Data.Constants
{
    public enum SignatureSource
    {
        None,
        DataPro2,
        DataPro900,
        SelvaRa,
        M500
    }
}
