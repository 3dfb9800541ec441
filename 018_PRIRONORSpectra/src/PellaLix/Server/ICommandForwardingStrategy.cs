/*
 * Decides which command names are forwarded and gives each command's category for lock checks.
 */
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    public interface ICommandForwardingStrategy
    {
        /// <returns>Command category</returns>
        string GetCommandCategory(SicsCommand command);
        bool IsForwarded(string commandName);
    }
}
