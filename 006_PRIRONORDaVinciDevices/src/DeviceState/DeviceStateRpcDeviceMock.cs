namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Mock implementation of <see cref="IDeviceStateRpcDevice"/> that implements <see cref="IDisposable"/>, ready
    /// for a <code>using</code> statement.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class DeviceStateRpcDeviceMock : RpcDeviceMockBase, IDeviceStateRpcDevice
    {
        /// <summary>
        /// Signal start of mock.
        /// </summary>
        protected override void OnStart()
        {
        }

        /// <summary>
        /// Signal shutdown of mock.
        /// </summary>
        protected override void OnShutdown()
        {
        }

        /// <summary>
        /// Acknowledges a device state message to cease it from being constantly repeated.
        /// </summary>
        /// <param name="msgId">The device state message to acknowledge.</param>
        public void AcknowledgeState(ushort msgId)
        {
            
        }
    }
}
