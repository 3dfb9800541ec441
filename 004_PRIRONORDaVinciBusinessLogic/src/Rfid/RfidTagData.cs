/*
 * Base for RFID tag data kinds, where each subclass sets its type value; equality compares only
 * that type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public abstract class RfidTagData
	{
		public RfidTagDataType RfidTagDataType { get; set; }

		[SuppressMessage("Microsoft.Performance","CA1819:PropertiesShouldNotReturnArrays" )]
		public byte[] Uid { get; set; }

		/// <summary>
		/// Two instances with different Uid values but the same RfidTagDataType are equal here,
		/// while a null argument is never equal.
		/// </summary>
		public virtual bool Equals(RfidTagData that)
		{
			if (ReferenceEquals(that, null))
			{
				return false;
			}

			if (ReferenceEquals(that, this))
			{
				return true;
			}

			return RfidTagDataType.Equals(that.RfidTagDataType);
		}
	}
}
