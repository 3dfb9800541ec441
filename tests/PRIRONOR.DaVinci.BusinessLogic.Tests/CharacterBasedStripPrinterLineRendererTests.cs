using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class CharacterBasedStripPrinterLineRendererTests
    {
        [Fact]
        public void ValueWithLineBreakAndNoLabelIsRenderedRightAligned()
        {
            var renderer = new CharacterBasedStripPrinterLineRenderer(10);

            var lines = renderer.Render(string.Empty, string.Empty, "abc\ndef").ToList();

            Assert.Equal(new[] { "       abc", "def" }, lines);
        }
    }
}
