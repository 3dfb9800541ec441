using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.License.Lri;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Settings;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// The licence check on the SQC method as LicenseManagerCreator builds it (vendor LRI/SAC decoder of 024):
    /// no code, a wrong code, or an unknown terminal never licenses, and the master key flag does not either.
    /// </summary>
    public class LicenseTests
    {
        private const string WrongCode = "7K3QP-X9MZZ-2R4TB-WQ8NC-5HJLD";

        private readonly Codes _codes = new Codes();

        [Fact]
        public void AMissingOrWrongActivationCodeLeavesSqcUnlicensed()
        {
            var manager = new LicenseManager(new LriFactory(), _codes, () => "30314729", true);
            Assert.True(manager.AreLicensesConfigurable);
            Assert.Equal(MethodLicenseState.NotLicensed, MethodType.Sqc.GetLicenseStateOfMethodType(manager));

            Assert.False(manager.ActivateLicense(null));
            Assert.False(manager.ActivateLicense(WrongCode));
            Assert.Empty(_codes.Stored);

            _codes.Stored["12.1"] = WrongCode;
            Assert.False(manager.IsLicensed(DaVinciLicenseInfo.Sqc));
            Assert.Equal(MethodLicenseState.NotLicensed, MethodType.Sqc.GetLicenseStateOfMethodType(manager));
            Assert.Equal(MethodLicenseState.LicenseNotRequired, MethodType.GeneralWeighing.GetLicenseStateOfMethodType(manager));
        }

        [Fact]
        public void WithoutABridgeSerialNumberNothingCanBeActivated()
        {
            var manager = new LicenseManager(new LriFactory(), _codes, () => null, false);

            Assert.False(manager.AreLicensesConfigurable);
            Assert.Equal(string.Empty, manager.GetLicenseRegistrationInformation(DaVinciLicenseInfo.Sqc));
            Assert.False(manager.ActivateLicense(WrongCode));
        }

        /// <summary>Stand-in for the licence settings: codes kept per key in memory.</summary>
        private sealed class Codes : ILicenseSettings
        {
            public readonly Dictionary<string, string> Stored = new Dictionary<string, string>();

            public string GetShortActivationCode(string suffix)
            {
                string code;
                return Stored.TryGetValue(suffix, out code) ? code : null;
            }

            public void SetShortActivationCode(string suffix, string code)
            {
                Stored[suffix] = code;
            }
        }
    }
}
