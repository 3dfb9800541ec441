/*
 * Disposable command channel that sends commands by name and argument string and raises
 * CommandReceived for each incoming command.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.PellaLix.Core
{
    public interface ISicsPort : IDisposable
    {
        void SendCommand(string commandName, string commandArgs);

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        event SicsCommandReceivedEventHandler CommandReceived;
    }
}
