/*
 * Lists the languages the localization code can name, each with its own fixed integer value,
 * regional variants included.
 */
using System;

namespace SelvaRa.Localization
{
    /// <summary>
    /// Enum type containing relevant languages.
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// Zero is the enum's default value, so an unassigned Language field reads as Undefined.
        /// </summary>
        Undefined = 0,
        English = 1,
        French = 2,
        Spanish = 3,
        Japanese = 4,
        Chinese_Simplified = 5,
        Chinese_Traditional = 6,
        Korean = 7,
        German = 8,
        Italian = 9,
        Portuguese = 10,
        Russian = 11,
        /// <summary>
        /// Regional variants take their own values instead of sharing the base language's value.
        /// </summary>
        Portuguese_Brazil = 12,
        Spanish_Mexico = 13,
        English_UnitedKingdom = 14
    }
}
