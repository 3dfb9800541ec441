/*
 * Cache of plugged-device events. Devices are added from a peripheral or an FTDI plug event, each
 * call returning a string, and GetPluggedDeviceInfo looks entries up by device id. It also raises
 * PluggedDevice, updates entries for unsupported devices, and can be cleared.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Devices.Peripherals;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    public interface IPluggedDeviceEventsCache
    {
        event EventHandler<DeviceInfoEventArgs> PluggedDevice;

        PluggedDeviceInfo GetPluggedDeviceInfo(string deviceId);

        string AddDevicePluggedEvent(IPeripheral device);

        string AddDevicePluggedEvent(FtdiDevicePluggedEventArgs eventArgs);

        void UpdatePluggedDevices(UnsupportedDeviceInfoEventArgs changedEventArgs);

        void ClearCache();
    }
}
