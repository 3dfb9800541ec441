/*
 * Splits the number line around a nominal value into named, non-overlapping SqcToleranceBand
 * intervals, using two lower and two upper absolute tolerance limits. Both public entry points
 * call the shared Create method, which joins three groups: the bands between the first lower and
 * first upper limits, three bands below the first lower limit and three above the first upper
 * limit. The inner group is split either into eight quarter-width bands that meet at the nominal
 * or into seven bands, one of which straddles the nominal. When second lower < first lower <
 * nominal < first upper < second upper, every value lands in exactly one band, because each shared
 * boundary is closed on one side and open on the other.
 */
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public static class SqcToleranceBandsCreator
    {
        /// <summary>
        /// Creates the tolerance bands, treating the nominal as the boundary between two bands.
        /// </summary>
        public static IEnumerable<SqcToleranceBand> CreateWithNominalAsBoundary(decimal absoluteSecondLowerTolerance, decimal absoluteLowerTolerance, decimal nominal, decimal absoluteUpperTolerance, decimal absoluteSecondUpperTolerance)
        {
            return Create(absoluteSecondLowerTolerance, absoluteLowerTolerance, nominal, absoluteUpperTolerance, absoluteSecondUpperTolerance, withCenterBand: false);
        }

        /// <summary>
        /// Creates the tolerance bands with one band centered at the nominal.
        /// </summary>
        public static IEnumerable<SqcToleranceBand> CreateWithCenteredNominalBand(decimal absoluteSecondLowerTolerance, decimal absoluteLowerTolerance, decimal nominal, decimal absoluteUpperTolerance, decimal absoluteSecondUpperTolerance)
        {
            return Create(absoluteSecondLowerTolerance, absoluteLowerTolerance, nominal, absoluteUpperTolerance, absoluteSecondUpperTolerance, withCenterBand: true);
        }

        private static IEnumerable<SqcToleranceBand> Create(decimal absoluteSecondLowerTolerance, decimal absoluteLowerTolerance, decimal nominal, decimal absoluteUpperTolerance, decimal absoluteSecondUpperTolerance, bool withCenterBand)
        {
            var betweenUpperT1AndLowerT1 = CreateBetweenUpperT1AndLowerT1ToleranceBands(nominal, absoluteUpperTolerance, absoluteLowerTolerance, withCenterBand);
            var belowLowerT1 = CreateBelowLowerT1ToleranceBands(nominal, absoluteSecondLowerTolerance, absoluteLowerTolerance);
            var aboveUpperT1 = CreateAboveUpperT1ToleranceBands(nominal, absoluteSecondUpperTolerance, absoluteUpperTolerance);

            // ToList materializes the concatenation, so callers get a fixed list ordered inner,
            // below, above rather than a lazy chain over the three lists.
            var tolerances = betweenUpperT1AndLowerT1.Concat(belowLowerT1).Concat(aboveUpperT1).ToList();
            return tolerances;
        }

        /// <summary>
        /// Creates the bands above the T1 upper tolerance.
        /// </summary>
        private static IEnumerable<SqcToleranceBand> CreateAboveUpperT1ToleranceBands(decimal nominal, decimal secondUpperToleranceAbsolute, decimal firstUpperToleranceAbsolute)
        {
            // The outermost upper band is open at the second upper limit and unbounded above, so a
            // value exactly at the second upper limit belongs to the band beneath it.
            var tolerances = new List<SqcToleranceBand>
            {
                new SqcToleranceBand(lower: secondUpperToleranceAbsolute, isLowerInclusive: false, upper: null, isUpperInclusive: true, name: SqcToleranceBandName.AboveUpperT2)
            };

            var sqcUpperT2Difference = firstUpperToleranceAbsolute - nominal;
            var upperT2ScaleValueDifference = secondUpperToleranceAbsolute - nominal;

            // The result is the midpoint of the two upper limits. With nominal 100, first upper
            // 104 and second upper 108 it is 100 + (4 + 8) / 2 = 106, giving bands (104, 106],
            // (106, 108] and above 108.
            var secondUpperToleranceScaledValue = nominal + (sqcUpperT2Difference + upperT2ScaleValueDifference) / 2; // We halve the difference between first and second tolerance to get the scale value between t1 and t2

            tolerances.AddRange(new List<SqcToleranceBand>
            {
                new SqcToleranceBand(lower: firstUpperToleranceAbsolute, isLowerInclusive: false, upper: secondUpperToleranceScaledValue, isUpperInclusive: true, name: SqcToleranceBandName.BetweenUpperT1AndT2),
                new SqcToleranceBand(lower: secondUpperToleranceScaledValue, isLowerInclusive: false, upper: secondUpperToleranceAbsolute, isUpperInclusive: true, name: SqcToleranceBandName.UpperT2AndLower)
            });

            return tolerances;
        }

        /// <summary>
        /// Creates the bands between the upper and lower tolerance.
        /// </summary>
        private static IEnumerable<SqcToleranceBand> CreateBetweenUpperT1AndLowerT1ToleranceBands(decimal nominal, decimal firstUpperToleranceAbsolute, decimal firstLowerToleranceAbsolute, bool withCenterBand)
        {
            // With the centre band, the factors 1/7, 3/7 and 5/7 cut each side into one 1/7 piece
            // and three 2/7 pieces. On a symmetric range the centre band, from -1/7 to +1/7, is
            // then as wide as the others, giving seven bands. Without it, quarters give four equal
            // bands per side, eight in all. Decimal division rounds 1/7, but neighbouring bands
            // reuse the same computed boundary, so no gap appears.
            var scaledValueForSecondNominalToleranceFactor = withCenterBand ? 1m / 7 : 0.25m;
            var nearNominalScaledValueForFirstNominalToleranceFactor = withCenterBand ? 3m / 7 : 0.5m;
            var betweenNominalAndT1ScaledValueFactor = withCenterBand ? 5m / 7 : 0.75m;

            var upperT1Difference = firstUpperToleranceAbsolute - nominal; // This should always be positive
            var lowerT1Difference = nominal - firstLowerToleranceAbsolute; // This should always be positive

            // Example without the centre band, with nominal 100, first upper 104 and first lower
            // 96: the three upper points are 103, 102 and 101, and the three lower points are 99,
            // 98 and 97.
            var scaledValueForSecondNominalToleranceUpper = nominal + upperT1Difference * betweenNominalAndT1ScaledValueFactor;
            var scaledValueForFirstNominalToleranceUpper = nominal + upperT1Difference * nearNominalScaledValueForFirstNominalToleranceFactor;
            var scaledValueForNominalToleranceUpper = nominal + upperT1Difference * scaledValueForSecondNominalToleranceFactor;
            var scaledValueForNominalToleranceLower = nominal - lowerT1Difference * scaledValueForSecondNominalToleranceFactor;
            var scaledValueForFirstNominalToleranceLower = nominal - lowerT1Difference * nearNominalScaledValueForFirstNominalToleranceFactor;
            var scaledValueForSecondNominalToleranceLower = nominal - lowerT1Difference * betweenNominalAndT1ScaledValueFactor;

            var tolerances = new List<SqcToleranceBand>();

            // The centre band is closed at both ends around the nominal. The split variant instead
            // gives the nominal itself to the upper side, as [100, 101] and [99, 100) in the
            // example above.
            if (withCenterBand)
            {
                tolerances.Add(new SqcToleranceBand(lower: scaledValueForNominalToleranceLower, isLowerInclusive: true, upper: scaledValueForNominalToleranceUpper, isUpperInclusive: true, name: SqcToleranceBandName.NearNominal));
            }
            else
            {
                tolerances.Add(new SqcToleranceBand(lower: nominal, isLowerInclusive: true, upper: scaledValueForNominalToleranceUpper, isUpperInclusive: true, name: SqcToleranceBandName.FirstBetweenNominalAndUpperT1));
                tolerances.Add(new SqcToleranceBand(lower: scaledValueForNominalToleranceLower, isLowerInclusive: true, upper: nominal, isUpperInclusive: false, name: SqcToleranceBandName.FirstBetweenNominalAndLowerT1));
            }

            // Upper-side bands are open below and closed above, and lower-side bands are closed
            // below and open above, so each shared boundary belongs to exactly one band. The first
            // upper limit falls in UpperT1AndLower and the first lower limit in LowerT1AndAbove.
            tolerances.AddRange(new List<SqcToleranceBand>
            {
                new SqcToleranceBand(lower: scaledValueForNominalToleranceUpper, isLowerInclusive: false, upper: scaledValueForFirstNominalToleranceUpper, isUpperInclusive: true, name: SqcToleranceBandName.SecondBetweenNominalAndUpperT1),
                new SqcToleranceBand(lower: scaledValueForFirstNominalToleranceLower, isLowerInclusive: true, upper: scaledValueForNominalToleranceLower, isUpperInclusive: false, name: SqcToleranceBandName.SecondBetweenNominalAndLowerT1),

                new SqcToleranceBand(lower: scaledValueForFirstNominalToleranceUpper, isLowerInclusive: false, upper: scaledValueForSecondNominalToleranceUpper, isUpperInclusive: true, name: SqcToleranceBandName.ThirdBetweenNominalAndUpperT1),
                new SqcToleranceBand(lower: scaledValueForSecondNominalToleranceLower, isLowerInclusive: true, upper: scaledValueForFirstNominalToleranceLower, isUpperInclusive: false, name: SqcToleranceBandName.ThirdBetweenNominalAndLowerT1),

                new SqcToleranceBand(lower: scaledValueForSecondNominalToleranceUpper, isLowerInclusive: false, upper: firstUpperToleranceAbsolute, isUpperInclusive: true, name: SqcToleranceBandName.UpperT1AndLower),
                new SqcToleranceBand(lower: firstLowerToleranceAbsolute, isLowerInclusive: true, upper: scaledValueForSecondNominalToleranceLower, isUpperInclusive: false, name: SqcToleranceBandName.LowerT1AndAbove),
            });

            return tolerances;
        }

        /// <summary>
        /// Creates the bands below the T1 lower tolerance.
        /// </summary>
        private static IEnumerable<SqcToleranceBand> CreateBelowLowerT1ToleranceBands(decimal nominal, decimal secondLowerToleranceAbsolute, decimal firstLowerToleranceAbsolute)
        {
            // The outermost lower band is unbounded below and open at the second lower limit,
            // which itself falls in LowerT2AndAbove.
            var tolerances = new List<SqcToleranceBand>
            {
                new SqcToleranceBand(lower: null, isLowerInclusive: true, upper: secondLowerToleranceAbsolute, isUpperInclusive: false, name: SqcToleranceBandName.BelowLowerT2),
            };

            var lowerT1Difference = nominal - secondLowerToleranceAbsolute;
            var lowerT2Difference = nominal - firstLowerToleranceAbsolute;
            // The result is the midpoint of the two lower limits. With nominal 100, first lower 96
            // and second lower 92 it is 100 - (4 + 8) / 2 = 94, giving bands [94, 96), [92, 94)
            // and below 92.
            var scaledValueForSecondLowerTolerance = nominal - (lowerT2Difference + lowerT1Difference) / 2; // We halve the difference between first and second tolerance to get the scale value between t1 and t2

            // Inserting at index 0 puts the two inner bands ahead of BelowLowerT2, so this group
            // is listed from the first lower limit outward.
            tolerances.InsertRange(0, new List<SqcToleranceBand>
            {
                new SqcToleranceBand(lower: scaledValueForSecondLowerTolerance, isLowerInclusive: true, upper: firstLowerToleranceAbsolute, isUpperInclusive: false, name: SqcToleranceBandName.BetweenLowerT1AndT2),
                new SqcToleranceBand(lower: secondLowerToleranceAbsolute, isLowerInclusive: true, upper: scaledValueForSecondLowerTolerance, isUpperInclusive: false, name: SqcToleranceBandName.LowerT2AndAbove)
            });

            return tolerances;
        }
    }
}
