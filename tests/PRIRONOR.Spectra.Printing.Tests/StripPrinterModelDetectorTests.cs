namespace PRIRONOR.Spectra.Printing.Tests
{
    using PRIRONOR.Spectra.Printing.StripPrinter;
    using Xunit;

    public class StripPrinterModelDetectorTests
    {
        [Theory]
        [InlineData("P-58RUE", StripPrinterModel.P58)]
        [InlineData("RS-P25", StripPrinterModel.P25)]
        [InlineData("CLP 631", StripPrinterModel.Clp631)]
        [InlineData("Balance XS", StripPrinterModel.Unknown)]
        public void TypeTextMapsToModel(string typeText, StripPrinterModel expected)
        {
            Assert.Equal(expected, StripPrinterModelDetector.ModelOfType(typeText));
        }
    }
}
