using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Defines a range including both boundaries. Minimum and maximum values must be set by the user.
    /// </summary>
    public class Range<T> where T : IComparable<T>
    {
        /// <summary>
        /// Neither bound is checked when set; use IsValid to test that Minimum is not above
        /// Maximum.
        /// </summary>
        public T Minimum { get; set; }
        public T Maximum { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0} - {1}]", Minimum, Maximum);
        }

        public bool IsValid()
        {
            // Equal bounds are valid, e.g. [5 - 5] holds only 5.
            return Minimum.CompareTo(Maximum) <= 0;
        }

        public bool ContainsValue(T value)
        {
            // Both bounds are inclusive: [0 - 10] contains 0 and 10.
            return Minimum.CompareTo(value) <= 0 && value.CompareTo(Maximum) <= 0;
        }

        /// <summary>
        /// Checks if the range is inside the passed range. For example range = [0, 10].IsInsideRange([0, 20]) returns true.
        /// </summary>
        public bool IsInsideRange(Range<T> range)
        {
            // An invalid range on either side gives false, even if the bounds would fall inside.
            return IsValid() && range.IsValid() && range.ContainsValue(Minimum) && range.ContainsValue(Maximum);
        }

        /// <summary>
        /// Checks if the range contains the passed range. For example range = [0, 20].ContainsRange([0, 10]) returns true.
        /// </summary>
        public bool ContainsRange(Range<T> range)
        {
            return IsValid() && range.IsValid() && ContainsValue(range.Minimum) && ContainsValue(range.Maximum);
        }
    }
}
