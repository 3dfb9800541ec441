/*
 * Takes device state handlers keyed by a byte node id, raises state message events and exposes a
 * sequence of DeviceStateMessage entries.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base;

    public interface IDeviceStateService : IActivatableService
    {
        void SetDeviceStates(IDictionary<byte, IDeviceState> deviceStates);

        event System.EventHandler<DeviceStateMessageEventArgs> DeviceStateMessageOccurred;

        IEnumerable<DeviceStateMessage> DeviceStateMessages { get; }
    }
}
