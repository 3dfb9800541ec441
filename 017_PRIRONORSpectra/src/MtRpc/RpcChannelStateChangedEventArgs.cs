/*
 * Event data for a channel state change, holding the new state and the exception involved, if any;
 * the internal setters let code in this assembly fill in an instance made with the parameterless
 * constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Can only derive from 'EventArgs'")]
    public class RpcChannelStateChangedEventArgs : EventArgs
    {
        public RpcChannelStateChangedEventArgs()
        {
        }

        public RpcChannelStateChangedEventArgs(RpcChannelState newState, Exception exception)
        {
            NewState = newState;
            Exception = exception;
        }

        public RpcChannelState NewState { get; internal set; }

        public Exception Exception { get; internal set; }
    }
}
