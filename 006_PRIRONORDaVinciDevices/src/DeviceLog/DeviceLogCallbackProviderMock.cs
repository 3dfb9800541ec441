/*
 * Implements the device log provider interface without any RPC connection, so Activate, Deactivate
 * and Dispose do nothing. Subscribers receive logs only when code calls RaiseDeviceLogReceived
 * directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    /// <summary>
    /// Test class of callback manager
    /// </summary>
    public class DeviceLogCallbackProviderMock : IDeviceLogCallbackProvider
    {

        #region IDeviceLogCallbackProvider
        public event EventHandler<DeviceLogReceivedEventArgs> DeviceLogReceived;

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseDeviceLogReceived(DeviceLogReceivedEventArgs eventArgs)
        {
            // Passes the caller's event args on unchanged, with this instance as the sender,
            // through the Raise extension helper.
            DeviceLogReceived.Raise(this,eventArgs);
        }

        /// <summary>
        /// No node mapping is kept, so repeated or unmatched Activate and Deactivate calls never
        /// throw here.
        /// </summary>
        public void Activate(byte sourceNodeId, DeviceType deviceType)
        {
            
        }

        public void Deactivate(byte sourceNodeId)
        {
           
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }     
        #endregion
    }
}
