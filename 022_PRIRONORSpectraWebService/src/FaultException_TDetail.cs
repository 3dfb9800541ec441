namespace PRIRONOR.Spectra.WebService
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Exception type for a typed SOAP fault message.
	/// </summary>
	/// <typeparam name="TDetail">The type of the detail contained in the fault.</typeparam>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = @"TDetail.ToString() defines Message. Inner exceptions are not supported for SOAP fault messages.")]
	public class FaultException<TDetail> : FaultException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FaultException&lt;TDetail&gt;"/> class.
		/// </summary>
		/// <param name="detail">The detail.</param>
		public FaultException(TDetail detail)
		{
			// This calls the parameterless base constructor, so Message is the default exception
			// text and Code is Server.
			Detail = detail;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FaultException&lt;TDetail&gt;"/> class.
		/// </summary>
		/// <param name="detail">The detail.</param>
		/// <param name="message">The message.</param>
		public FaultException(TDetail detail, string message) : base(message)
		{
			Detail = detail;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FaultException&lt;TDetail&gt;"/> class.
		/// </summary>
		/// <param name="detail">The detail.</param>
		/// <param name="format">The format.</param>
		/// <param name="args">The args.</param>
		public FaultException(TDetail detail, string format, params object[] args) : base(format, args)
		{
			Detail = detail;
		}

		/// <summary>
		/// Gets the detail.
		/// </summary>
		public TDetail Detail { get; private set; }

		/// <summary>
		/// Returns the textual representation of this instance.
		/// </summary>
		public override string ToString()
		{
			// Detail must not be null here, because GetType would throw on it.
			return Detail.GetType().Name + " (" + Detail + "); " + Message;
		}

		/// <summary>
		/// Exposes the typed detail as object, so code holding only the untyped FaultException can
		/// read it.
		/// </summary>
		internal override object GetDetail()
		{
			return Detail;
		}
	}
}
