/*
 * Sets up the shared linear door service for the left and right inner doors on a ModulusInnerDoor
 * device with push-pull disabled, so both push-pull methods throw InvalidOperationException.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Door
{
    internal class LinearInnerDoors : LinearDoors
    {
        public LinearInnerDoors(DoorProxyFactory doorProxyFactory, IRpcDispatcher dispatcher,
                                ITimerFactory timerFactory, IWorker backgroundWorker)
            : base(new[] { DoorIdentifier.LeftInner, DoorIdentifier.RightInner }, DeviceType.ModulusInnerDoor, doorProxyFactory, dispatcher, timerFactory, backgroundWorker, false)
        {
        }
    }
}
