using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class BaseConfigurationTests
    {
        public enum ByteShade : byte
        {
            Light = 1,
            Dark = 2
        }

        [Fact]
        public void AStoredValueOfAByteBasedEnumIsReturned()
        {
            var configuration = new MemoryConfiguration();
            configuration.SetProperty("Shade", "2");

            Assert.Equal(ByteShade.Dark, configuration.GetEnumProperty("Shade", ByteShade.Light));
        }
    }
}
