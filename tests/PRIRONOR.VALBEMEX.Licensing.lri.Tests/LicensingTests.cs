namespace PRIRONOR.VALBEMEX.Licensing.lri.Tests
{
    using System;
    using Xunit;

    public class LicensingTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("0000-1111")]
        [InlineData("2345-6789-A")]
        [InlineData(null)]
        public void SacDecoder_RefusesMalformedCodes(string code)
        {
            Assert.False(new SacDecoder(code).IsValid);
        }

        [Theory]
        [InlineData("2222-2222-2222-222")]
        [InlineData("ABCD-EFGH-JKLM-NPQ")]
        public void SacDecoder_RefusesCodesWhoseChecksumDoesNotMatch(string code)
        {
            Assert.False(new SacDecoder(code).IsValid);
        }

        [Fact]
        public void LriFromTheGenerator_DecodesBack()
        {
            var generator = new LriGenerator();
            generator.SetProductEdition(3);
            generator.SetProductVersion(17);
            generator.SetProductLevel(9);
            generator.SetProductId(45);
            generator.SetHardwareId("7KQZ");

            string lri = generator.GenerateLri();
            var decoder = new LriDecoder();
            decoder.SetKey(lri);

            Assert.Matches("^[2-9A-HJ-NP-Z]{4}-[2-9A-HJ-NP-Z]{4}$", lri);
            Assert.True(decoder.IsValid);
            Assert.Equal(new[] { 3, 17, 9, 45 }, new[] { decoder.ProductEdition, decoder.ProductVersion, decoder.ProductLevel, decoder.ProductId });
            Assert.Equal("7KQZ", decoder.HardwareId);
        }

        [Theory]
        [InlineData("I2O3-4567")]
        [InlineData("2345-6789-A")]
        public void LriDecoder_RefusesMalformedKeys(string key)
        {
            var decoder = new LriDecoder();
            decoder.SetKey(key);
            Assert.False(decoder.IsValid);
        }

        [Fact]
        public void LriGenerator_RefusesValuesOutsideTheirFields()
        {
            var generator = new LriGenerator();

            var bad = Assert.Throws<ArgumentOutOfRangeException>(() => generator.SetHardwareId("1O2I"));
            Assert.Contains("Invalid hardware ID", bad.Message);
            Assert.Throws<ArgumentOutOfRangeException>(() => generator.SetProductEdition(32));
            Assert.Throws<ArgumentOutOfRangeException>(() => generator.SetProductLevel(16));
        }
    }
}
