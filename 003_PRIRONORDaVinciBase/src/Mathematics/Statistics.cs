/*
 * Computes the sample standard deviation of decimal values. Fewer than two values give 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PRIRONOR.Spectra.BaseFramework;


namespace PRIRONOR.DaVinci.Base.Mathematics
{
    public static class Statistics
    {
        public static double CalculateStandardDeviation(IEnumerable<decimal> values)
        {
            ParameterHelper.ThrowIfNull(values, "values");
            var sampleCount = values.Count();
            if (sampleCount < 2)
                return 0;

            var firstValue = values.First();
            // Values are shifted by the first value, then (sum of squares − sum²/n)/(n−1) is
            // taken. For 1, 2, 3 the shifts are 0, 1, 2, so sumOfSquares is 5 and sum is 3. That
            // gives (5−9/3)/2 = 1 and a result of 1.
            var sumOfSquares = (double) values.Select(val => (val - firstValue) * (val - firstValue)).Sum();
            var sum = (double) values.Select(val => val - firstValue).Sum();
            var standardDeviation = Math.Sqrt((sumOfSquares - (sum * sum / sampleCount)) / (sampleCount - 1));

            return standardDeviation;
        }
    }
}
