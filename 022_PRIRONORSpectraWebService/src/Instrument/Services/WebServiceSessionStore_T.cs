namespace PRIRONOR.Spectra.WebService.Instrument.Services
{
	using PRIRONOR.Spectra.WebService.Instrument.Contracts;

	/// <summary>
	/// The web service session store class; keeps a reference to all WebService sessions for a SPECTRA instrument.
	/// </summary>
	/// <typeparam name="T">The type of session used in this store (e.g. <c>MyWebServiceSession</c>).</typeparam>
	public class WebServiceSessionStore<T> : WebServiceSessionStore, IWebServiceSessionStore<T> where T : WebServiceSession
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WebServiceSessionStore&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="clientType">Type of the client.</param>
		/// <param name="maxSessionCount">Max number of sessions.</param>
		/// <param name="clientInactivityTimeout">The client inactivity timeout (milli seconds).</param>
		/// <param name="factory">The factory (created by the application).</param>
		public WebServiceSessionStore(string clientType, int maxSessionCount, int clientInactivityTimeout, IWebServiceSessionFactory factory)
			: base(clientType, maxSessionCount, clientInactivityTimeout, factory)
		{
		}

		/// <summary>
		/// Gets the session by id - with a check if the instrument is in standalone mode.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="request">The request message or DTO.</param>
		/// <returns>The session with the given id or else an exception is thrown.</returns>
		/// <exception cref="FaultException{T}"><see cref="SpectraInstrumentFault.UnknownSession"/>
		/// for unknown session id. <see cref="SpectraInstrumentFault.StandaloneMode"/>.</exception>
		/// <exception cref="T:PRIRONOR.Spectra.WebService.FaultException{T}"><see cref="M:GetSession"/>
		/// wrong session type from cast.</exception>
		public T GetSession(string sessionId, object request)
		{
			// The base method does the id, existence and standalone checks and resets inactivity.
			WebServiceSession session = GetBaseSession(sessionId, request);
			// A session of another type gives null here and is reported as an unknown session with
			// the reason "Wrong session type".
			T result = session as T;
			if (result == null)
			{
				throw WebServiceSessionHelper.UnknownSessionFault(sessionId, request, "Wrong session type");
			}
			return result;
		}
	}
}
