namespace PRIRONOR.Spectra.WebService.Instrument.Services
{
	using System.Diagnostics.CodeAnalysis;
	using System.Security.Cryptography;
	using System;
	using System.Text;
	using PRIRONOR.Spectra.WebService.Instrument.Contracts;

	/// <summary>
	/// Helper methods for sessions in web services.
	/// </summary>
	public static class WebServiceSessionHelper
	{
		/// <summary>
		/// Gets a new session id.
		/// </summary>
		/// <value>The new session id.</value>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public static string GetNewSessionId()
		{
			// A Guid has 16 bytes, which encode to 24 Base64 characters. The last two are always
			// "=" padding.
			var id = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
			// Keeping 22 characters drops only the padding, so no randomness is lost.
			return id.Substring(0, 22);
		}

		/// <summary>
		/// Encrypts the given string using the supplied <paramref name="publicEncryptionKey"/>.
		/// </summary>
		/// <param name="data">The data to encrypt.</param>
		/// <param name="publicEncryptionKey">The public encryption key.</param>
		/// <returns>
		/// The data encrypted with the given public encryption key, or if null/empty, 
		/// the same string as the given <paramref name="data"/> parameter.
		/// </returns>
		public static byte[] EncryptString(string data, RSAParameters publicEncryptionKey)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			// The data is encoded as UTF-8 before encryption. On the unencrypted path the result
			// is that same byte sequence.
			byte[] bytesToEncrypt = Encoding.UTF8.GetBytes(data);
			// check for empty.
			if (publicEncryptionKey.Modulus == null || publicEncryptionKey.Exponent == null)
			{
				// Without a modulus or exponent, the plain UTF-8 bytes are returned unencrypted.
				return bytesToEncrypt;
			}
			using (var rsaProvider = new RSACryptoServiceProvider())
			{
				rsaProvider.ImportParameters(publicEncryptionKey);
				// false selects PKCS#1 v1.5 padding. This limits the input to the key size minus
				// 11 bytes, for example 117 bytes with a 1024-bit key.
				return rsaProvider.Encrypt(bytesToEncrypt, false);
			}
		}

		/// <summary>
		/// Creates a web service fault exception as the SPECTRA <see cref="SpectraInstrumentFault"/>
		/// for a failed open session.
		/// </summary>
		/// <param name="clientName">Name of the client.</param>
		/// <param name="reason">The reason.</param>
		/// <returns>The fault exception.</returns>
		public static FaultException CannotOpenSessionFault(string clientName, string reason)
		{
			// This produces, for example, "ERROR: Cannot open session for client 'A'. Reason: r".
			var sessionFault = new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.CannotOpenSessionFault,
					"ERROR: Cannot open session for client '{0}'. Reason: {1}", clientName, reason);
			return sessionFault;
		}

		/// <summary>
		/// Creates a web service fault exception as the SPECTRA <see cref="SpectraInstrumentFault"/>
		/// for standalone mode.
		/// </summary>
		/// <param name="clientName">Name of the client.</param>
		/// <param name="request">The request message or DTO.</param>
		/// <returns>The fault exception.</returns>
		public static FaultException StandaloneModeFault(string clientName, object request)
		{
			string request_name = string.Empty;
			if (request != null)
			{
				// A string request is used as the name itself; any other object is named by its
				// type.
				request_name = (request as string) ?? request.GetType().Name;
			}
			var sessionFault = new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.StandaloneMode,
				"ERROR: Instrument is in standalone mode, cannot handle request '{0}' for client '{1}'", request_name, clientName);
			return sessionFault;
		}

		/// <summary>
		/// Creates a web service fault exception as the SPECTRA <see cref="SpectraInstrumentFault"/>
		/// for an unknown session id.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="request">The request message or DTO.</param>
		/// <returns>The fault exception.</returns>
		public static FaultException UnknownSessionFault(string sessionId, object request)
		{
			return UnknownSessionFault(sessionId, request, string.Empty);
		}

		/// <summary>
		/// Creates a web service fault exception as the SPECTRA <see cref="SpectraInstrumentFault"/>
		/// for an unknown session id.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="request">The request message or DTO.</param>
		/// <param name="reason">The reason.</param>
		/// <returns>
		/// The fault exception.
		/// </returns>
		public static FaultException UnknownSessionFault(string sessionId, object request, string reason)
		{
			string request_name = string.Empty;
			// Only the type name of the request goes into the message, never its contents.
			if (request != null) request_name = request.GetType().Name;
			var sessionFault = new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.UnknownSession,
				"ERROR: request '{0}' with unknown session id '{1}', on channel '{2}'. {3}", request_name, sessionId, WebServiceRequest.Current.Channel.Name, reason);
			return sessionFault;
		}

		/// <summary>
		/// Creates a web service fault exception as the SPECTRA <see cref="SpectraInstrumentFault"/>
		/// for no passed session id.
		/// </summary>
		/// <param name="clientType">
		/// Type of the client: in few words, the type (or SPECTRA machine) of the client 
		/// that started the instrument. An instrument that has sessions for several clients will have 
		/// exactly as many outputs.
		/// </param>
		/// <param name="request">The request message or DTO.</param>
		/// <returns>The fault exception.</returns>
		public static FaultException NoSessionFault(string clientType, object request)
		{
			string request_name = string.Empty;
			if (request != null) request_name = request.GetType().Name;
			var sessionFault = new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.NoSession,
				"ERROR: request '{0}' for client type '{1}' without session id on channel '{2}'.", request_name, clientType, WebServiceRequest.Current.Channel.Name);
			return sessionFault;
		}
	}
}
