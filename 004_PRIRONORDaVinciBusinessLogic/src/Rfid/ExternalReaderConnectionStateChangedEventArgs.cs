/*
 * Event arguments that carry a new external reader connection state to subscribers; the state is
 * fixed at construction.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public class ExternalReaderConnectionStateChangedEventArgs : EventArgs
	{

		public ExternalReaderConnectionStateChangedEventArgs(ExternalReaderConnectionState readerConnectionState)
		{
			ReaderConnectionState = readerConnectionState;
		}

		public ExternalReaderConnectionState ReaderConnectionState { get; private set;}
	}
}
