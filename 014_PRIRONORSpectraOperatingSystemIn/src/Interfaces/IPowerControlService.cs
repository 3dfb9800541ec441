namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service controlling power: reboot, standby and power notifications.
    /// </summary>
    public interface IPowerControlService : IDisposable
    {
        event EventHandler<PowerStatusChangedEventArgs> PowerStatusChanged;
        bool AudioEnabled { get; set; }
        void Reboot();
        void Reboot(int rebootDelay);
        void StartListener();
        void StopListener();
        int StandbyTimeout { get; set; }
    }
}
