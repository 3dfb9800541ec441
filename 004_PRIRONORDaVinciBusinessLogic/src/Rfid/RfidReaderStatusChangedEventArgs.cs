/*
 * Event arguments that report a status change for one RFID reader, pairing the reader type with
 * its new status; both are fixed at construction.
 */
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public class RfidReaderStatusChangedEventArgs : EventArgs
	{

		public RfidReaderStatusChangedEventArgs(RfidReaderType readerType, RfidReaderStatus readerStatus)
		{
			ReaderType = readerType;
			ReaderStatus = readerStatus;
		}

		public RfidReaderType ReaderType { get; private set;}
		public RfidReaderStatus ReaderStatus { get; private set; }
	}
}
