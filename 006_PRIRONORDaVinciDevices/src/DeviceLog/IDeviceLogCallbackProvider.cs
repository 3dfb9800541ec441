/*
 * Starts and stops log delivery for each source node; deactivation needs only the node id.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
  using System;
  using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
  
  public interface IDeviceLogCallbackProvider: IDeviceLogCallback, IDisposable
  {
    void Activate(Byte sourceNodeId, DeviceType deviceType);

    void Deactivate(Byte sourceNodeId);
  }
}
