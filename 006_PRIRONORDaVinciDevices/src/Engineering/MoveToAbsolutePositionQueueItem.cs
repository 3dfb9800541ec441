/*
 * Holds one pending request for a device index in the controller's shared queue. The first
 * constructor builds a move entry with the target position and its result callback. The second
 * builds a cancel entry with Cancel set to true and its own boolean callback. Properties are set
 * only by these constructors.
 */
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    internal class MoveToAbsolutePositionQueueItem
    {
        public MoveToAbsolutePositionQueueItem(byte deviceIndex, decimal position, AsyncCallback<MoveToAbsolutePositionResult> moveCallback)
        {
            DeviceIndex = deviceIndex;
            Position = position;
            MoveCallback = moveCallback;
        }

        public MoveToAbsolutePositionQueueItem(byte deviceIndex, AsyncCallback<bool> cancelCallback)
        {
            DeviceIndex = deviceIndex;
            Cancel = true;
            CancelCallback = cancelCallback;
        }

        public byte DeviceIndex { get; private set; }
        public decimal Position { get; private set; }
        public bool Cancel { get; private set; }
        public AsyncCallback<MoveToAbsolutePositionResult> MoveCallback { get; private set; }
        public AsyncCallback<bool> CancelCallback { get; private set; }
    }
}
