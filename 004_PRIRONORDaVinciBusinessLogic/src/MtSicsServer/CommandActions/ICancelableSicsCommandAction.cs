using PRIRONOR.Spectra.MtSics.Server;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Extends the ISicsCommandAction for Interface-Send- and
    /// Cancel-Commands
    /// </summary>
    public interface ICancelableSicsCommandAction : ISicsCommandAction
    {
        /// <summary>
        /// Cancel completion is signalled only through cancelCompletedCallback, not through a
        /// return value.
        /// </summary>
        void RequestCancel(Action cancelCompletedCallback);
    }
}
