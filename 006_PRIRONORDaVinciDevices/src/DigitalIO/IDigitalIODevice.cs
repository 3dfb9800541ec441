/*
 * Identifies a disposable digital I/O device by its kind and a device id string.
 */
namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    using System;

    public interface IDigitalIODevice : IDisposable
    {
        DigitalInputDeviceType DeviceType { get; }

        string DeviceId { get; }
    }
}
