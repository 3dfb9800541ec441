/*
 * Handles one named command in place of plain forwarding, sending results through the given
 * sender.
 */
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.PellaLix.Core;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    public interface ICommandInterceptor
    {
        SicsCommandDescriptor InterceptedCommand { get; }
        void Intercept(SicsCommand command, CommandSender sender);
    }
}
