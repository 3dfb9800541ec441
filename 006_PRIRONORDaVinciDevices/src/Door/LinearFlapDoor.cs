/*
 * Sets up the shared linear door service for a single flap door on a ModulusFlapDrive device with
 * push-pull enabled, so all movement and status logic comes from LinearDoors.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Door
{
    internal class LinearFlapDoor : LinearDoors
    {
        public LinearFlapDoor(DoorProxyFactory doorProxyFactory, IRpcDispatcher dispatcher,
                              ITimerFactory timerFactory, IWorker backgroundWorker)
            : base(new[] { DoorIdentifier.Flap }, DeviceType.ModulusFlapDrive, doorProxyFactory, dispatcher, timerFactory, backgroundWorker, true)
        {
        }
    }
}
