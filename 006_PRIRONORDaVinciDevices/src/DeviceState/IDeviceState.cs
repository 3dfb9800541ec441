/*
 * Acknowledges a device state message by its message id.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceState
{
  using System;

  public interface IDeviceState
  {
      void AcknowledgeState(UInt16 msgId);
  }
}
