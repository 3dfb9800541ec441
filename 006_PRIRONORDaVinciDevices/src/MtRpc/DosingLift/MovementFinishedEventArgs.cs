/*
 * Carries the DosingLiftResult of a finished movement as event data; the constructor sets it once
 * and it is read-only afterwards.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    using System;

    public class MovementFinishedEventArgs : EventArgs
    {
        public MovementFinishedEventArgs( DosingLiftResult dosingLiftResult )
        {
            this.Result = dosingLiftResult;
        }

        public DosingLiftResult Result { get; private set; }
    }
}
