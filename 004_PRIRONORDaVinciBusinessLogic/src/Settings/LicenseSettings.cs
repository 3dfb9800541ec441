using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// License settings: the short activation codes entered for the licensed options, one per
    /// suffix. Only the codes are kept here; whether a code is valid is decided by the license
    /// manager.
    /// </summary>
    public class LicenseSettings : BaseSettings, ILicenseSettings
    {
        private const string ShortActivationCodePropertyPrefix = "ShortActivationCode";

        public string GetShortActivationCode(string suffix)
        {
            return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault(ShortActivationCodePropertyPrefix + suffix, string.Empty);
        }

        public void SetShortActivationCode(string suffix, string code)
        {
            SettingsProvider.SetProperty(ShortActivationCodePropertyPrefix + suffix, code);
        }
    }
}
