namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit
{
    /// <summary>
    /// When the antistatic kit is activated; stored as int in the peripheral entity.
    /// </summary>
    public enum AntistaticKitActivation
    {
        Off = 0,
        Automatic,
        Monitoring,
        Full,
        Sample,
        EthylOrSample,
        MassCheckpointReached,
        NoInstallation
    }
}
