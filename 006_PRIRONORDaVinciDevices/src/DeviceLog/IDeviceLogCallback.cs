/*
 * Raises DeviceLogReceived when a device log entry arrives.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
  using System;

  public interface IDeviceLogCallback
  {
    event EventHandler<DeviceLogReceivedEventArgs> DeviceLogReceived;
  }
}
