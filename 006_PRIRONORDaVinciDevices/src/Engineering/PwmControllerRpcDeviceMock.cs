/*
 * Implements the PWM device interface without hardware by keeping one value in memory. Set stores
 * it and get returns it whatever the device index, and start and shutdown do nothing.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class PwmControllerRpcDeviceMock : RpcDeviceMockBase, IPwmControllerRpcDevice
    {
        /// <summary>
        /// Marked volatile so a value written on one thread is seen by reads on another. All device
        /// indexes share this one value.
        /// </summary>
        volatile ushort _pwmValue;

        protected override void OnStart()
        {
        }

        protected override void OnShutdown()
        {
        }

        public void SetPwmValue(byte deviceIndex, ushort pwmValue)
        {
            _pwmValue = pwmValue;
        }

        public ushort GetPwmValue(byte deviceIndex)
        {
            return _pwmValue;
        }
    }
}
