/*
 * Callback that sends one command, given a name and an argument string.
 */
namespace PRIRONOR.Spectra.PellaLix.Server
{
    public delegate void CommandSender(string commandName, string arguments);
}
