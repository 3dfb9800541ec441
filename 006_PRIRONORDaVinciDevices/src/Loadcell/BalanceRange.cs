namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

    /// <summary>
    /// Defines a weighing range.
    /// </summary>
    public class BalanceRange
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BalanceRange"/> class.
        /// </summary>
        /// <param name="rangeData"> The rangeData<see cref="RangeData"/>.</param>
        public BalanceRange(RangeData rangeData)
            : this(rangeData, rangeData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BalanceRange"/> class.
        /// </summary>
        /// <param name="rangeData"> The rangeData<see cref="RangeData"/>. </param>
        /// <param name="totalRangeData"> The total rangeData<see cref="RangeData"/>.</param>
        public BalanceRange(RangeData rangeData, RangeData totalRangeData)
        {
            // Decimal places always come from the total range, while step and anchor come from the
            // sub-range, so all ranges share the same decimal position.
            DecimalPlaces = totalRangeData.DecimalPlaces;
            Precision = GetPrecision(totalRangeData.DecimalPlaces, rangeData.Step);
            Resolution = GetResolution(totalRangeData.DecimalPlaces, rangeData.Step);
            Step = rangeData.Step;
            Anchor = rangeData.Anchor;

            // Unparseable bounds become inverted sentinels, Maximum at decimal.MinValue and
            // Minimum at decimal.MaxValue, which IsValid detects.
            Range = new Range<decimal>
            {
                Maximum = NumberHelper.ParseDecimalNormalized(rangeData.Max) ?? decimal.MinValue,
                Minimum = NumberHelper.ParseDecimalNormalized(rangeData.Min) ?? decimal.MaxValue
            };
        }

        /// <summary>
        /// Gets a value indicating whether the object is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Invalid when either bound failed to parse, when the step is zero, or when the
                // range is empty or inverted.
                return Range.Maximum != decimal.MinValue
                    && Range.Minimum != decimal.MaxValue
                    && Step > 0
                    && Range.Maximum > Range.Minimum;
            }
        }

        /// <summary>
        /// Gets the decimal places.
        /// the number of positions after the decimal point.
        /// Example: For 10000 DecimalPlaces is 0, for 10 DecimalPlaces is 1.
        /// </summary>
        public int DecimalPlaces { get; private set; }

        /// <summary>
        /// Gets the Precision. Defines the decimal place at which weighing values of a range are rounded, when the value is displayed.
        /// Example: For 1010 Precision is 0, for 0.01 Precision is -2.
        /// </summary>
        public int Precision { get; private set; }

        /// <summary>
        /// Gets Resolution of a range. Defines to which decimal place the roundings can take place.
        /// i.e. 0.001g Resolution means balance cant weigh something below.
        /// </summary>
        public decimal Resolution { get; private set; }

        /// <summary>
        /// Gets the Range.
        /// </summary>
        public Range<decimal> Range { get; private set; }

        /// <summary>
        /// Gets the Step.
        /// Defines how tolerance will be increased.
        /// </summary>
        public ushort Step { get; private set; }

        /// <summary>
        /// Gets the Anchor.
        /// </summary>
        public short Anchor { get; private set; }

        /// <summary>
        /// Calculate the Precision.
        /// Defines the decimal place at which weighing values of a range are rounded, when the value is displayed.
        /// </summary>
        /// <param name="decimalPlaces">The decimal places.</param>
        /// <param name="step">The step.</param>
        /// <returns>The <see cref="int"/>.</returns>
        private static int GetPrecision(int decimalPlaces, int step)
        {
            // Each factor of ten in the step moves rounding one place left; for example 2 decimal
            // places with step 100 gives precision 0.
            int precision = decimalPlaces;

            while (step >= 10)
            {
                precision--;
                step /= 10;
            }

            return precision;
        }

        /// <summary>
        /// Returns the resolution for the given <paramref name="decimalPlaces"/> and <paramref name="step"/>.
        /// </summary>
        /// <param name="decimalPlaces">The decimal places.</param>
        /// <param name="step">The step.</param>
        /// <returns>The <see cref="decimal"/>.</returns>
        private static decimal GetResolution(int decimalPlaces, ushort step)
        {
            // Resolution is step times ten to the minus decimal places; for example 3 decimal
            // places with step 5 gives 0.005.
            decimal resolution = 1.0M;

            for (byte i = 0; i < decimalPlaces; i++)
            {
                resolution /= 10;
            }

            resolution *= step;
            return resolution;
        }
    }
}
