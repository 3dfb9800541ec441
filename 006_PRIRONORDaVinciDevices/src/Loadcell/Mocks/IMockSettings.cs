/*
 * Read-only settings a load cell mock uses to shape the simulated balance: model designation,
 * fitted options, serial number and mode flags.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public interface IMockSettings
    {
        string SimulatedBalanceModelDesignation { get; }
        bool HasInnerDraftShields { get; }
        bool HasInternalRfidReader { get; }
        bool HasInternalIonizer { get; }
        string BalanceSerialNumber { get; }
        bool DeveloperMode { get; }
        bool IsMasterLicenseKeyActive { get; }
        string DosingHeadTagFile { get; }
    }
}
