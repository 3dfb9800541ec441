/*
 * Event data carrying the RPC port on which a connection was established.
 */
using System;

namespace PRIRONOR.Spectra.MtRpc
{
	public class ConnectionEstablishedEventArgs : EventArgs
	{
        public ConnectionEstablishedEventArgs(IRpcPort port)
		{
            Port = port;
		}

        public IRpcPort Port
        {
            get;
            private set;
        }
	}
}
