/*
 * Exposes a HeadDisconnect event and a DosingHeadDisconnect method for reporting one.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public interface ILabXDosingHeadDisconnectListener
    {
        event EventHandler HeadDisconnect;
        void DosingHeadDisconnect();
    }
}
