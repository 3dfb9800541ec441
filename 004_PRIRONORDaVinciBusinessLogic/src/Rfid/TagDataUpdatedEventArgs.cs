/*
 * Event arguments that carry the UID bytes of the tag whose data was updated; the array is stored
 * as passed.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public class TagDataUpdatedEventArgs : EventArgs
	{
		public TagDataUpdatedEventArgs(byte[] uid)
		{
			TagUid = uid;
		}

		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public byte[] TagUid { get; private set; }

	}
}
