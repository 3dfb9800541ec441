/*
 * Sets up the shared linear door service for a single top door on a ModulusTopDoor device with
 * push-pull enabled, so all movement and status logic comes from LinearDoors.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Door
{
    internal class LinearTopDoor : LinearDoors
    {
        public LinearTopDoor(DoorProxyFactory doorProxyFactory, IRpcDispatcher dispatcher,
                             ITimerFactory timerFactory, IWorker backgroundWorker)
            : base(new[] { DoorIdentifier.Top }, DeviceType.ModulusTopDoor, doorProxyFactory, dispatcher, timerFactory, backgroundWorker, true)
        {
        }
    }
}
