/*
 * Three event argument classes, each carrying one state value: a zero action state, an initial
 * zero action state and a tare action state. Each state is set in the constructor behind a private
 * setter, so it cannot change after the event data is created.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    public class ZeroActionStateChangedEventArgs : EventArgs
    {
        public ZeroActionStateChangedEventArgs(ZeroActionState state)
        {
            State = state;
        }

        public ZeroActionState State { get; private set; }
    }

    public class InitialZeroActionStateChangedEventArgs : EventArgs
    {
        public InitialZeroActionStateChangedEventArgs(InitialZeroActionState state)
        {
            State = state;
        }

        public InitialZeroActionState State { get; private set; }
    }

    public class TareActionStateChangedEventArgs : EventArgs
    {
        public TareActionStateChangedEventArgs(TareActionState state)
        {
            State = state;
        }

        public TareActionState State { get; private set; }
    }
}
