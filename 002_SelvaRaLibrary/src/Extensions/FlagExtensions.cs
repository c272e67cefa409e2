namespace SelvaRa.Library.Extensions
{
    using System;

    /// <summary>
    /// Flag helpers for [Flags] enums.
    /// </summary>
    public static class FlagExtensions
    {
        /// <summary>
        /// True when value shares at least one set bit with flags; a zero flags value is never
        /// matched.
        /// </summary>
        public static bool HasAnyFlag<T>(this T value, T flags) where T : struct, Enum
        {
            return (Convert.ToUInt64(value) & Convert.ToUInt64(flags)) != 0;
        }

        public static T SetFlags<T>(this T value, T flags) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) | Convert.ToUInt64(flags));
        }

        public static T ClearFlags<T>(this T value, T flags) where T : struct, Enum
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) & ~Convert.ToUInt64(flags));
        }
    }
}
