/*
 * Exception type that can carry a CommandState alongside its message.
 */
using System;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public class TagReadWriteException : Exception
	{
		public TagReadWriteException()
		{
		}

		public TagReadWriteException(string message)
			: base(message)
		{
		}

		public TagReadWriteException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public TagReadWriteException(string message, CommandState state)
			: base(message)
		{
			CommandState = state;
		}

		/// <summary>
		/// Only the constructor taking a state sets this; the other three constructors leave it at
		/// the type's default value.
		/// </summary>
		public CommandState CommandState { get; private set; }
	}
}
