/*
 * Stands in for the RPC controller without hardware. Each move and cancel completes on the
 * supplied worker rather than the caller's thread. A move always reports Positioned at the
 * requested position, and a cancel always reports false. The current position reads 0, and
 * capabilities are fixed at 0 to 100 with 0.1 accuracy and a name built from the index. Start and
 * shutdown do nothing.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System;

#pragma warning disable 1591 // Missing XML comments

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class PositionControllerRpcDeviceMock : RpcDeviceMockBase, IPositionControllerRpcDevice
    {
        private readonly IWorker _worker;

        public PositionControllerRpcDeviceMock(IWorker worker)
        {
            _worker = worker;
        }

        protected override void OnStart()
        {
        }

        protected override void OnShutdown()
        {
        }

        public void MoveToAbsolutePosition(byte deviceIndex, decimal position, AsyncCallback<MoveToAbsolutePositionResult> asyncCallback)
        {
            _worker.DoTask(() =>
            {
                // Moves never queue or supersede each other here, so every call gets its own
                // Positioned result.
                var result = new MoveToAbsolutePositionResult(MoveToAbsolutePositionStatus.Positioned, position);
                AsyncResult<MoveToAbsolutePositionResult>.NotifyCompleted(asyncCallback, result);
            });
        }

        public void CancelMoveToAbsolutePosition(byte deviceIndex, AsyncCallback<bool> asyncCallback)
        {
            // False matches the real device's answer when no move is running.
            _worker.DoTask(() => AsyncResult<bool>.NotifyCompleted(asyncCallback, false));
        }

        public decimal GetCurrentPosition(byte deviceIndex)
        {
            return 0;
        }

        public PositionControlCapabilities GetPositionControlCapabilities(byte deviceIndex)
        {
            return new PositionControlCapabilities(0M, 100M, 0.1M, "Device" + deviceIndex);
        }
    }
}

#pragma warning restore 1591
