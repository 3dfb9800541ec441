/*
 * Bundles the state of one absolute-position move request: its Guid, device index, result
 * callback, result-event handler and the timer bounding it. The constructor throws through
 * ParameterHelper when the result handler or the timer is null, but accepts a null callback. All
 * properties are fixed after construction.
 */
using System;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    internal class MoveToAbsolutePositionRequest
    {
        public MoveToAbsolutePositionRequest(Guid requestId, byte deviceIndex, AsyncCallback<MoveToAbsolutePositionResult> asyncCallback, EventHandler<MoveToAbsolutePositionResultReceivedEventArgs> resultHandler, ITimer timeoutTimer)
        {
            RequestId = requestId;
            DeviceIndex = deviceIndex;
            AsyncCallback = asyncCallback;
            ResultHandler = ParameterHelper.ThrowIfNull(resultHandler, "resultHandler");
            TimeoutTimer = ParameterHelper.ThrowIfNull(timeoutTimer, "timeoutTimer");
        }

        public Guid RequestId { get; private set; }
        public byte DeviceIndex { get; private set; }
        public AsyncCallback<MoveToAbsolutePositionResult> AsyncCallback { get; private set; }
        public EventHandler<MoveToAbsolutePositionResultReceivedEventArgs> ResultHandler { get; private set; }
        public ITimer TimeoutTimer { get; private set; }
    }
}
