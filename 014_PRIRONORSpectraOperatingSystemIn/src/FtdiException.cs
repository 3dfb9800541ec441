using System;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
	/// <summary>
	/// Exceptions for the FTD2XX IO API layer.
	/// </summary>
	public class FtdiException : Exception
	{
		///<summary>
		/// Initializes a new instance of the <see cref="FtdiException"/> class.
		///</summary>
		public FtdiException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FtdiException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public FtdiException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FtdiException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
		public FtdiException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
