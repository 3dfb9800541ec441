/*
 * Command handler identified by its descriptor; Execute runs a command and replies through the
 * response sender.
 */
using PRIRONOR.Spectra.PellaLix.Core;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    /// <summary>
    /// SICS command processing object
    /// </summary>
    public interface ISicsCommandAction
    {
        SicsCommandDescriptor Descriptor { get; }

        void Execute(SicsCommand command, CommandSender responseSender);
    }
}
