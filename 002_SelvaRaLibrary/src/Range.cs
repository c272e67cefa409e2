/*
 * Tests and clamps values against a lower and an upper bound using IComparable. Range<T> stores an
 * ordered pair of bounds and forwards to the static helpers in Range. In those helpers, a null
 * reference or empty Nullable bound leaves that side open. AdjustableRange<T> adds setters for the
 * same bounds.
 */
using System;


namespace SelvaRa.Library
{
    public class Range<T> where T : IComparable
    {
        public Range(T min, T max)
        {
            if (min == null)
            {
                throw new ArgumentNullException(nameof(min));
            }

            if (max == null)
            {
                throw new ArgumentNullException(nameof(max));
            }

            // The arguments may come in either order, so Range(5, 2) gives Min 2 and Max 5. Equal
            // arguments give Min equal to Max.
            this.Min = min.CompareTo(max) <= 0 ? min : max;
            this.Max = max.CompareTo(min) >= 0 ? max : min;
        }

        public T Min { get; protected set; }
        public T Max { get; protected set; }

        public Boolean IsInRange(T value)
        {
            return Range.IsInRange(value, this.Min, this.Max);
        }
        public T GetBoundedValue(T value)
        {
            return Range.GetBoundedValue(value, this.Min, this.Max);
        }

        public override String ToString()
        {
            return $"[ {this.Min} - {this.Max} ]";
        }
    }

    public static class Range
    {
        public static Boolean IsInRange<T>(T value, T min, T max) where T : IComparable
        {
            // Both ends are inclusive, so value 3 with min 1 and max 3 is in range.
            var minimum = min == null || min.CompareTo(value) <= 0;
            var maximum = max == null || max.CompareTo(value) >= 0;

            return minimum && maximum;
        }
        public static Boolean IsInRange<T>(T? value, T? min, T? max) where T : struct, IComparable
        {
            if (value.HasValue == false)
            {
                // always false if value is null
                return false;
            }

            // (T)value unwraps the nullable. A non-null value with min empty and max 10 is only
            // tested for value <= 10.
            var minimum = min.HasValue == false || min.Value.CompareTo((T)value) <= 0;
            var maximum = max.HasValue == false || max.Value.CompareTo((T)value) >= 0;

            return minimum && maximum;
        }

        public static T GetBoundedValue<T>(T value, T min, T max) where T : IComparable
        {
            // Clamps the value: with min 0 and max 10, 12 returns 10 and -1 returns 0. CompareTo
            // is called on value, so value itself must not be null.
            if (min != null && value.CompareTo(min) < 0)
            {
                return min;
            }

            if (max != null && value.CompareTo(max) > 0)
            {
                return max;
            }

            return value;
        }
        /// <summary>
        /// A null value returns defaultValue without clamping, so defaultValue may lie outside min
        /// and max.
        /// </summary>
        public static T? GetBoundedValue<T>(T? value, T? min, T? max, T? defaultValue = null) where T : struct, IComparable
        {
            if (value.HasValue)
            {
                if (min.HasValue)
                {
                    if (value.Value.CompareTo(min) < 0)
                    {
                        return min;
                    }
                }

                if (max.HasValue)
                {
                    if (value.Value.CompareTo(max) > 0)
                    {
                        return max;
                    }
                }
            }

            return value ?? defaultValue;
        }
    }

    public class AdjustableRange<T> : Range<T> where T : IComparable
    {
        public AdjustableRange(T min, T max) : base(min, max)
        {
        }

        /// <summary>
        /// These properties hide the base properties and add public setters. They assign values as
        /// given and do not reorder them, so the caller must keep Min &lt;= Max. Code holding a
        /// Range&lt;T&gt; reference sees only the read-only base properties.
        /// </summary>
        new public T Min { get { return base.Min; } set { base.Min = value; } }
        new public T Max { get { return base.Max; } set { base.Max = value; } }
    }
}
