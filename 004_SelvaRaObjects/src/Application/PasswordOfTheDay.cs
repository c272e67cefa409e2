/*
 * Pairs an integer key with an optional activation date, which is unset by default.
 */
using System;

namespace SelvaRa.Objects.Application
{
    public class PasswordOfTheDay
    {
        public int PasswordKey { get; set; }

        public DateTime? PasswordKeyActivatedDate { get; set; }
    }
}
