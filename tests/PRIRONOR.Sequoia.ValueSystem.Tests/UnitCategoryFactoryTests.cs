namespace PRIRONOR.Sequoia.ValueSystem.Tests
{
    using Xunit;

    /// <summary>
    /// 026's mass units: a value in pounds converts into grams with 453.59237 g per pound.
    /// </summary>
    public class UnitCategoryFactoryTests
    {
        [Fact]
        public void PoundsConvertIntoGramsAndBack()
        {
            var grams = (MassValue)new MassValue(2m, MassUnit.PoundAvdp, 3).Convert(MassUnit.Gram);

            Assert.Equal(907.18474m, grams.Value);
            Assert.Equal(2.000m, grams.Convert(MassUnit.PoundAvdp).RoundedValue);
        }
    }
}
