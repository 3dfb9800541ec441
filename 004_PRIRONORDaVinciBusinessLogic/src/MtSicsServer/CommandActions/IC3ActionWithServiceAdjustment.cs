/*
 * Executes a C3 action that answers through a response sender, and accepts cancel requests that
 * report completion through a callback.
 */
using PRIRONOR.Spectra.MtSics.Server;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public interface IC3ActionWithServiceAdjustment
    {
        void Execute(CommandSender responseSender);
        void RequestCancel(Action cancelCompletedCallback);
    }
}
