/*
 * Implements the device-state callback provider contract without RPC: Activate and Deactivate do
 * nothing, and the event fires only when a caller invokes RaiseDeviceStateMessageOccurred with
 * arguments it built itself.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    public class DeviceStateCallbackProviderMock : IDeviceStateCallbackProviderMock
    {
        #region - Public methods -

        public event EventHandler<DeviceStateMessageEventArgs> DeviceStateMessageOccurred;

        /// <summary>
        /// Passes the given args through unchanged, so a subscriber sees whatever node id and
        /// message the caller chose.
        /// </summary>
        public void RaiseDeviceStateMessageOccurred(DeviceStateMessageEventArgs eventArgs)
        {
            DeviceStateMessageOccurred.Raise(this, eventArgs);
        }

        #endregion


        #region - IDeviceStateCallbackProvider Members -

        public void Activate(byte sourceNodeId, DeviceType deviceType)
        {
        }

        public void Deactivate(byte sourceNodeId)
        {
        }

        #endregion

        #region - IDisposable -

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds no resources. Dispose still calls it, so a subclass can override it to add
        /// cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
