using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.PellaLix.Core;

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// Executes a command.
    /// </summary>
    public delegate void CommandExecutor(SicsCommand sicsCommand, CommandSender responseSender);
}
