namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using Xunit;

    /// <summary>
    /// 019's Wi-Fi profiles: a WEP key keeps the network's own authentication.
    /// </summary>
    public sealed class WLANProfileXMLTests
    {
        [Fact]
        public void WepKeyOnAnOpenNetworkKeepsOpenAuthentication()
        {
            var network = new WirelessNetworkInfo
            {
                SSID = "Lab",
                ProfileName = "Lab",
                AuthenticationMode = AuthenticationMode.Open,
                EncryptionMode = EncryptionMode.WEP
            };

            string profile = WLANProfileXML.GenerateXMLProfile(network, "0123456789");

            var saved = WLANProfileXML.ParseNetworkInfo(profile);
            Assert.Equal(AuthenticationMode.Open, saved.AuthenticationMode);
            Assert.Equal(EncryptionMode.WEP, saved.EncryptionMode);
            Assert.Contains("<keyMaterial>0123456789</keyMaterial>", profile);
        }
    }
}
