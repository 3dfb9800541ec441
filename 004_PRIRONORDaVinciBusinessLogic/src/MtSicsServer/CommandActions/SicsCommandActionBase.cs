/*
 * Abstract base for SICS command actions: each subclass supplies its command descriptor and
 * implements Execute, sending replies through the given sender.
 */
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public abstract class SicsCommandActionBase : ISicsCommandAction
    {
        public abstract SicsCommandDescriptor Descriptor { get; }

        public abstract void Execute(SicsCommand command, CommandSender responseSender);
    }
}
