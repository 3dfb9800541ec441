/*
 * Gets and sets short activation codes, each stored under a suffix.
 */
namespace PRIRONOR.DaVinci.Devices.Settings {
    public interface ILicenseSettings {
        string GetShortActivationCode(string suffix);
        void SetShortActivationCode(string suffix, string code);
    }
}
