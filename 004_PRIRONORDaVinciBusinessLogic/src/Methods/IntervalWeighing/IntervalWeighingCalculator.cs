/*
 * Snaps a requested interval between weights onto a whole multiple of the fixed loadcell sampling
 * step 0.043. For example, 1 divided by 0.043 is about 23.26, which truncates to 23, giving an
 * actual interval of 0.989. The effective duration spans the gaps between measurements, so 5
 * measurements at that interval give 4 × 0.989 = 3.956, rounded to 4.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    public static class IntervalWeighingCalculator
    {
        private const decimal LoadcellSamplingRate = 0.043m;


        public static ValueWithPrecision CalculateActualIntervalBetweenWeights(ValueWithPrecision approximateIntervalBetweenWeights)
        {
            // Any request below 0.043 yields a ratio of 0, so the actual interval becomes 0.
            var loadcellStreamDownsamplingRatio = CalculateLoadcellStreamDownSamplingRatio(approximateIntervalBetweenWeights.Value);

            var actualIntervalBetweenWeights = (decimal)loadcellStreamDownsamplingRatio * LoadcellSamplingRate;
            return ValueWithPrecision.Create(actualIntervalBetweenWeights);
        }


        public static int CalculateEffectiveDuration(ValueWithPrecision approximateIntervalBetweenWeights, int numberOfMeasurements)
        {
            // With one measurement the result is also 0, because there are no gaps.
            if (numberOfMeasurements == 0)
            {
                return 0;
            }

            var actualIntervalBetweenWeights = CalculateActualIntervalBetweenWeights(approximateIntervalBetweenWeights);

            var effectiveDurationInMSec = (int)((numberOfMeasurements - 1) * actualIntervalBetweenWeights.Value).RoundAndAddUnwantedTrailingZeros(0);
            
            return effectiveDurationInMSec;
        }


        public static int CalculateLoadcellStreamDownSamplingRatio(decimal approximateIntervalBetweenWeights)
        {
            // The int cast truncates toward zero and throws OverflowException if the quotient
            // exceeds the int range.
            return (int)(approximateIntervalBetweenWeights / LoadcellSamplingRate);
        }
    }
}
