/*
 * Raises DeviceStateMessageOccurred when a device reports a state message.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceState
{
  using System;

  public interface IDeviceStateCallback
  {
    event EventHandler<DeviceStateMessageEventArgs> DeviceStateMessageOccurred;
  }
}
