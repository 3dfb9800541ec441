/*
 * Event arguments carrying one remote device, which only this assembly can create through the
 * internal constructor.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public class BluetoothRemoteDeviceEventArgs : EventArgs
    {
        internal BluetoothRemoteDeviceEventArgs(DaVinciBluetoothRemoteDevice remoteDevice)
        {
            RemoteDevice = remoteDevice;
        }

        public DaVinciBluetoothRemoteDevice RemoteDevice { get; private set; }
    }
}
