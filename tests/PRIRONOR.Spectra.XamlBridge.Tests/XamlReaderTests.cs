using System.IO;
using System.Windows;
using Xunit;

namespace PRIRONOR.Spectra.XamlBridge.Tests
{
    /// <summary>
    /// 023's XamlReader: only the dots of a binding's path become at signs.
    /// </summary>
    public class XamlReaderTests
    {
        [Fact]
        public void DottedValuesOutsideTheBindingAreKept()
        {
            string read = XamlReader.Read(new StringReader("<Border Width=\"{Binding Item.Width}\" Margin=\"1.5,2,0,0\" />"));
            string nested = XamlReader.Read(new StringReader("<TextBlock Text=\"{Binding RelativeSource={RelativeSource Self}, Path=DataContext.Name}\" />"));

            Assert.Equal("<Border Width=\"{Binding Item@Width}\" Margin=\"1.5,2,0,0\" />", read);
            Assert.Equal("<TextBlock Text=\"{Binding RelativeSource={RelativeSource Self}, Path=DataContext@Name}\" />", nested);
        }
    }
}
