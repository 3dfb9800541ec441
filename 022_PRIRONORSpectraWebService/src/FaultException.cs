namespace PRIRONOR.Spectra.WebService
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using PRIRONOR.Spectra.WebService.Instrument.Contracts;

	/// <summary>
	/// Exception type for an untyped SOAP fault message.
	/// </summary>
	/// <seealso cref="FaultException{TDetail}"/>
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = @"Is not intended to serialize directly.")]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = @"Inner exceptions are not supported for SOAP fault messages.")]
	public class FaultException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FaultException"/> class.
		/// </summary>
		public FaultException()
		{
			// Every instance starts as a Server fault. Code has an internal setter, so only this
			// assembly can change it.
			Code = SoapFaultCode.Server;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FaultException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public FaultException(string message) : base(message)
		{
			// Same Server default as the parameterless constructor.
			Code = SoapFaultCode.Server;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FaultException"/> class.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="args">The args.</param>
		public FaultException(string format, params object[] args)
			: base(string.Format(CultureInfo.InvariantCulture, format, args))
		{
			// The message is formatted with the invariant culture, so fault text does not depend
			// on the device's locale.
			Code = SoapFaultCode.Server;
		}

		/// <summary>
		/// Gets the error code.
		/// </summary>
		/// <value>The code.</value>
		public SoapFaultCode Code { get; internal set; }

		/// <summary>
		/// Returns the textual representation of this instance.
		/// </summary>
		public override string ToString()
		{
			// This replaces the base output, so the text holds only the message, with no stack
			// trace or inner exception.
			return "FaultException; " + Message;
		}

		/// <summary>
		/// Gets the detail.
		/// </summary>
		/// <returns>The detail.</returns>
		internal virtual object GetDetail()
		{
			// An untyped fault has no detail; the typed subclass overrides this.
			return null;
		}
	}
}
