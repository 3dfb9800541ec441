/*
 * Event data holding a context connection state; the constructor is internal, so only this
 * assembly creates it.
 */
using System;

namespace PRIRONOR.Spectra.MtRpc
{
	public class ContextConnectionStateChangedEventArgs : EventArgs
	{
	    internal ContextConnectionStateChangedEventArgs(RpcContextConnectionState state)
	    {
	        this.ConnectionState = state;
	    }

	    public RpcContextConnectionState ConnectionState
	    {
	        get;
	        private set;
	    }
	}
}
