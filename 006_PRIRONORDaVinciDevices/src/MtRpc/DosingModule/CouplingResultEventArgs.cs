/*
 * Wraps a CouplingResult as event data; the constructor fixes the result and the setter is
 * private, so handlers can only read it.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    using System;
    using PRIRONOR.DaVinci.Base.Exceptions;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;

    public class CouplingResultEventArgs : EventArgs
    {
        public CouplingResultEventArgs( CouplingResult result )
        {
            this.Result = result;
        }
        public CouplingResult Result { get; private set; }
    }
}
