using PRIRONOR.DaVinci.Base.Helpers;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public class NumberTests
    {
        [Fact]
        public void RoundingKeepsBoundsInsideLimitsAndPrecisionCounts()
        {
            // Upper bounds round down, lower bounds (negative) round up: both stay inside.
            Assert.Equal(123456.1234m, NumberHelper.RoundDownSignificantAndAddUnwantedTrailingZeros(123456.12345678m, 10));
            Assert.Equal(-123456.1234m, NumberHelper.RoundUpSignificantAndAddUnwantedTrailingZeros(-123456.12345678m, 10));
            Assert.Equal("0.004", NumberHelper.RoundUpAndAddUnwantedTrailingZeros(0.0034m, 3).ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(4407m, NumberHelper.RoundDownAndAddUnwantedTrailingZeros(220.37m / 0.05m, 0));
            Assert.Equal(1.0030m, NumberHelper.RoundHalfUpSignificant(1m / 0.997m, 5));

            // The places a value carries are part of it: 1.5 and 1.50 are not the same entry.
            Assert.Equal("10.50", 10.5m.EnsurePrecision(2).ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.False(1.5m.IsSame(1.50m));
            Assert.True(((decimal?)null).IsSame(null));
            Assert.Equal(3, "1.500".GetPrecision());
            Assert.Null("1,5x".ParseDecimal());
        }

        [Fact]
        public void RfidDecimalsUseTheDecimal64And32Encoding()
        {
            // decimal64 1 = coefficient 1, biased exponent 398.
            Assert.Equal(0x31C0000000000001UL, System.BitConverter.ToUInt64(DecimalNumber.ConvertDecimalToDecimal64(1m), 0));
            var data = new byte[12];
            System.Array.Copy(DecimalNumber.ConvertDecimalToDecimal64(-0.99820m), 0, data, 0, 8);
            System.Array.Copy(DecimalNumber.ConvertDecimalToDecimal32(9999999.5m), 0, data, 8, 4);
            Assert.Equal(-0.99820m, DecimalNumber.ConvertDecimal64ToDecimal(data, 0));
            Assert.Equal(10000000m, DecimalNumber.ConvertDecimal32ToDecimal(data, 8));
            Assert.Null(DecimalNumber.ConvertDecimal64ToDecimal(System.BitConverter.GetBytes(0x7C00000000000000UL), 0));
        }
    }
}
