/*
 * Holds one named interval of decimal values whose lower and upper ends can each be open, closed
 * or missing, and answers whether a value lies inside it.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public class SqcToleranceBand
    {
        private readonly decimal? _lower;
        private readonly bool _isLowerInclusive;

        private readonly decimal? _upper;
        private readonly bool _isUpperInclusive;

        public SqcToleranceBand(decimal? lower, bool isLowerInclusive, decimal? upper, bool isUpperInclusive, SqcToleranceBandName name)
        {
            _lower = lower;
            _upper = upper;
            _isLowerInclusive = isLowerInclusive;
            _isUpperInclusive = isUpperInclusive;

            Name = name;
        }

        public SqcToleranceBandName Name { get; private set; }

        public bool CheckIsValueInToleranceBand(decimal value)
        {
            // A null bound leaves that side unbounded; an exclusive bound rejects a value equal to
            // it. With an exclusive lower bound of 10, the value 10 is outside and 10.01 is
            // inside.
            var isBelowLower = (_lower != null && value < _lower) || (!_isLowerInclusive && _lower == value);
            if (isBelowLower)
            {
                return false;
            }

            var isAboveHigher = (_upper != null && value > _upper) || (!_isUpperInclusive && _upper == value);
            return !isAboveHigher;
        }
    }
}
