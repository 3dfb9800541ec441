/*
 * Answers the controller interface without any RPC traffic. SetRotationalSpeed completes on the
 * worker with status Rotating and the requested speed. Reads always report Rotating at speed 0,
 * and capabilities are fixed at 500 in both directions with accuracy 0.1. Start and shutdown do
 * nothing, and no state is kept between calls, so a read after a set still returns 0.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Physical device mock for the Rotational speed controller engineering interface
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class RotationalSpeedControllerRpcDeviceMock : RpcDeviceMockBase, IRotationalSpeedControllerRpcDevice
    {
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private readonly IWorker _worker;

        /// <summary>
        /// Creates a new <see cref="RotationalSpeedControllerRpcDeviceMock"/>
        /// </summary>
        /// <param name="worker">The <see cref="IWorker"/> to use.</param>
        public RotationalSpeedControllerRpcDeviceMock(IWorker worker)
        {
            // The worker is stored without a null check, so a null worker only fails at the first
            // SetRotationalSpeed call.
            _worker = worker;
        }

        /// <inheritdoc cref="RpcDeviceMockBase"/>
        protected override void OnStart()
        {
        }

        /// <inheritdoc cref="RpcDeviceMockBase"/>
        protected override void OnShutdown()
        {
        }

        /// <inheritdoc cref="IRotationalSpeedControllerRpcDevice"/>
        public void SetRotationalSpeed(byte deviceIndex, decimal rotationalSpeed, AsyncCallback<RotationalSpeedAndStatus> asyncCallback)
        {
            // Completion is posted to the worker, so the callback runs after this method returns.
            // There is no pending-request guard or timeout, so overlapping calls each complete.
            _worker.DoTask(() =>
            {
                var rotationalSpeedAndStatus = new RotationalSpeedAndStatus(RotationStatus.Rotating, rotationalSpeed);
                AsyncResult<RotationalSpeedAndStatus>.NotifyCompleted(asyncCallback, rotationalSpeedAndStatus);
            });
        }

        /// <inheritdoc cref="IRotationalSpeedControllerRpcDevice"/>
        public RotationalSpeedAndStatus GetCurrentRotationalSpeed(byte deviceIndex)
        {
            // The speed ignores any earlier set call; it is always 0.
            return new RotationalSpeedAndStatus(RotationStatus.Rotating, 0);
        }

        /// <inheritdoc cref="IRotationalSpeedControllerRpcDevice"/>
        public RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(byte deviceIndex)
        {
            // The name is built from the index; for example, index 0 gives "Device0".
            return new RotationalSpeedControlCapabilities(500, 500, 0.1M, "Device" + deviceIndex);
        }
    }
}
