/*
 * Starts and stops device state delivery for each source node; deactivation needs only the node
 * id.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceState
{
  using System;
  using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
  
  public interface IDeviceStateCallbackProvider: IDeviceStateCallback, IDisposable
  {
     void Activate(byte sourceNodeId, DeviceType deviceType);

     void Deactivate(byte sourceNodeId);
  }
}
