/*
 * SICS command action that executes a command, answers through a response sender, and takes an
 * additional cancel action.
 */
using System;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public interface IAtSignAction : ISicsCommandAction
    {
        void Execute(SicsCommand command, CommandSender responseSender, Action additionalCancelAction);
    }
}
