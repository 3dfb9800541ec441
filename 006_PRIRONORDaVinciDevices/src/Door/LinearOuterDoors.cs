/*
 * Sets up the shared linear door service for the left and right outer doors on a
 * ModulusCalDoorInclino device with push-pull enabled, so all movement and status logic comes from
 * LinearDoors.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Door
{
    internal class LinearOuterDoors : LinearDoors
    {
        public LinearOuterDoors(DoorProxyFactory doorProxyFactory, IRpcDispatcher dispatcher,
                                ITimerFactory timerFactory, IWorker backgroundWorker)
            : base(new[] { DoorIdentifier.LeftOuter, DoorIdentifier.RightOuter }, DeviceType.ModulusCalDoorInclino, doorProxyFactory, dispatcher, timerFactory, backgroundWorker, true)
        {
        }
    }
}
