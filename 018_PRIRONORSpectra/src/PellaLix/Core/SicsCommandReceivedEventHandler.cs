/*
 * Callback type for ISicsPort.CommandReceived, taking the received command.
 */
namespace PRIRONOR.Spectra.PellaLix.Core
{
    public delegate void SicsCommandReceivedEventHandler(SicsCommand command);
}
