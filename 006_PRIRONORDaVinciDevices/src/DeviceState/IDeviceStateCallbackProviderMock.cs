/*
 * Lets tests raise DeviceStateMessageOccurred directly with given event args, without a device
 * sending anything.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceState
{
  using System.Diagnostics.CodeAnalysis;

  public interface IDeviceStateCallbackProviderMock: IDeviceStateCallbackProvider
  {
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
    void RaiseDeviceStateMessageOccurred(DeviceStateMessageEventArgs eventArgs);
  }
}
