/*
 * Page orientations; BestFit is 0 and so is the default value.
 */
using SelvaRa.Localization;

namespace SelvaRa.Objects.Data.Constants
{
    public enum PrintOrientation
    {
        BestFit,
        Portrait,
        Landscape
    }
}
