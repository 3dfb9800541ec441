using System;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// The Bluetooth wizard shows a scanned device's address as six colon-separated hex pairs, zero-padded
    /// on the left; an address wider than 48 bits is refused.
    /// </summary>
    public class MacAddressTests
    {
        [Fact]
        public void ABluetoothAddressIsShownAsSixPaddedHexPairs()
        {
            Assert.Equal("A1:B2:C3:D4:E5:F6", MacAddressConverter.ConvertUlongToMacAddress(0xA1B2C3D4E5F6));
            Assert.Equal("00:00:00:1A:2B:3C", MacAddressConverter.ConvertUlongToMacAddress(0x1A2B3C));
            Assert.Throws<ArgumentOutOfRangeException>(() => MacAddressConverter.ConvertUlongToMacAddress(0x1000000000000));
        }
    }
}
