namespace PRIRONOR.Sequoia.ValueSystem.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Runtime.Serialization;
    using Xunit;

    public class PhysicalValueTests
    {
        [Fact]
        public void Convert_ScalesTheValueAndMovesThePrecisionWithTheUnit()
        {
            var kilograms = new MassValue(1.5m, MassUnit.Kilogram, 3);

            var grams = (MassValue)kilograms.Convert(MassUnit.Gram);
            var pounds = (MassValue)new MassValue(1000m, MassUnit.Gram, 1).Convert(MassUnit.PoundAvdp);

            Assert.Equal(1500m, grams.Value);
            Assert.Equal(0, grams.Precision);
            Assert.Equal("g", grams.UnitAbbreviation);
            Assert.Equal(2.2046m, pounds.RoundedValue);
            Assert.Equal(4, pounds.Precision);
        }

        [Theory]
        [InlineData(MassUnit.TroyPound, 373.2417216)]
        [InlineData(MassUnit.ShortTonne, 907184.74)]
        [InlineData(MassUnit.LongTonne, 1016046.9088)]
        [InlineData(MassUnit.Quintal, 100000)]
        [InlineData(MassUnit.Slug, 14593.9029372064)]
        [InlineData(MassUnit.Fluidounce, 29.5735295625)]
        public void Convert_ImperialAndTradeUnitsRoundTripThroughGrams(MassUnit unit, double gramsPerUnit)
        {
            var grams = new MassValue(2m, unit).Convert(MassUnit.Gram);

            Assert.Equal(2m * (decimal)gramsPerUnit, grams.Value);
            Assert.Equal(unit, MassUnitExtension.ParseUnit(unit.Abbreviate()));
            Assert.Equal(2m, Math.Round(grams.Convert(unit).Value, 12));
        }

        [Fact]
        public void Temperature_ConvertsWithTheUnitOffsets()
        {
            var boiling = new TemperatureValue(212m, TemperatureUnit.Fahrenheit, 1);

            Assert.Equal(100.0m, boiling.Convert(TemperatureUnit.Celsius).RoundedValue);
            Assert.Equal(373.2m, boiling.RoundedReferenceValue);
            Assert.Equal("K", boiling.ReferenceUnitAbbreviation);
        }

        [Fact]
        public void Temperature_DifferenceIsADeltaThatCanBeAddedBack()
        {
            var warm = new TemperatureValue(30m, TemperatureUnit.Celsius, 1);
            var cold = new TemperatureValue(280m, TemperatureUnit.Kelvin, 2);

            TemperatureDelta delta = TemperatureValue.Subtract(warm, cold, TemperatureUnit.Celsius);
            TemperatureValue back = TemperatureValue.Add(cold.Convert(TemperatureUnit.Celsius) as TemperatureValue, delta, TemperatureUnit.Celsius);

            Assert.Equal(23.15m, delta.RoundedValue);
            Assert.Equal(30.00m, back.RoundedValue);
            Assert.Throws<ArgumentNullException>(() => TemperatureValue.Add(null, delta, TemperatureUnit.Celsius));
        }

        [Fact]
        public void Add_ConvertsBothOperandsToTheResultUnit()
        {
            MassValue sum = MassValue.Add(new MassValue(1m, MassUnit.Kilogram, 3), new MassValue(250m, MassUnit.Gram, 1), MassUnit.Gram);
            VolumeValue volume = new VolumeValue(1m, VolumeUnit.Liter, 3) + new VolumeValue(500m, VolumeUnit.MilliLiter, 0);

            Assert.Equal(1250m, sum.Value);
            Assert.Equal(1, sum.Precision);
            Assert.Equal(1.5m, volume.Value);
        }

        [Fact]
        public void Duration_ConvertsExactlyThroughTheFraction()
        {
            Assert.Equal(1.5m, new DurationValue(90m, Duration_Unit.Seconds, 0).Convert(Duration_Unit.Minutes).Value);
        }

        [Fact]
        public void RoundedValue_RoundsToTheReadabilityStepThenThePrecision()
        {
            Assert.Equal(1.25m, new MassValue(1.23m, MassUnit.Gram, 2, 0.05m).RoundedValue);
            Assert.Equal(1.24m, new MassValue(1.235m, MassUnit.Gram, 2).RoundedValue);
            Assert.Equal("1.500 kg", new MassValue(1.5m, MassUnit.Kilogram, 3).ToString(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void UnknownUnit_IsKeptAsCustomAndCannotBeConverted()
        {
            var value = new MassValue(5m, "bag", 0);

            Assert.Equal(MassUnit.Custom, value.Unit);
            Assert.Equal("bag", value.UnitAbbreviation);
            Assert.False(value.CanConvert(MassUnit.Gram));
            Assert.Throws<PhysicalValueConversionException>(() => value.Convert(MassUnit.Gram));
        }

        [Fact]
        public void Precision_AboveTheTypeLimitIsRefused()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new MassValue(1m, MassUnit.Gram, 15));
            Assert.Equal(15, new DurationValue(1m, Duration_Unit.Seconds, 15).Precision);
        }

        [Fact]
        public void UnitlessValue_ComparesWithNumbersAndValuesButNotOtherTypes()
        {
            var value = new UnitlessValue(2.5m, 1);

            Assert.Equal(0, value.CompareTo(2.5m));
            Assert.True(value.CompareTo(new UnitlessValue(3m, 0)) < 0);
            Assert.Throws<ArgumentException>(() => value.CompareTo("2.5"));
        }

        [Fact]
        public void WithValue_KeepsUnitAndPrecisionExceptForCustomValues()
        {
            MassValue changed = new MassValue(1m, MassUnit.Milligram, 2).WithValue(7m);

            Assert.Equal(7m, changed.Value);
            Assert.Equal("mg", changed.UnitAbbreviation);
            Assert.Equal(2, changed.Precision);
            Assert.Throws<NotSupportedException>(() => new CustomUnitValue(1m, CustomUnit.pH, 2).WithValue(3m));
        }

        [Fact]
        public void CustomUnitAbbreviations_ParseBackAndUnknownOnesBecomeCustom()
        {
            foreach (CustomUnit unit in Enum.GetValues(typeof(CustomUnit)))
            {
                Assert.Equal(unit, CustomUnitExtension.ParseUnit(unit.Abbreviate()));
            }

            Assert.Equal(CustomUnit.Custom, CustomUnitExtension.ParseUnit("mv"));
        }

        [Fact]
        public void TemperaturePerMinute_MapsEachTemperatureUnitAndRefusesUndefinedOnes()
        {
            Assert.Equal(TemperaturePerMinuteUnit.FahrenheitPerMinute, TemperaturePerMinuteValue.CreateNewInstance(1m, TemperatureUnit.Fahrenheit, 1, null).Unit);
            Assert.Throws<ArgumentException>(() => TemperaturePerMinuteValue.MapTemperaturePerMinuteUnitFromTemperatureUnit((TemperatureUnit)99));
        }

        [Fact]
        public void DataContractSerialization_KeepsValueUnitPrecisionAndReadability()
        {
            var serializer = new DataContractSerializer(typeof(MassValue));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, new MassValue(3.25m, MassUnit.Kilogram, 3, 0.005m));
            stream.Position = 0;

            var copy = (MassValue)serializer.ReadObject(stream);

            Assert.Equal(3.25m, copy.Value);
            Assert.Equal(MassUnit.Kilogram, copy.Unit);
            Assert.Equal(3, copy.Precision);
            Assert.Equal(0.005m, copy.Readability);
        }
    }
}
