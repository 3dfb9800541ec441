namespace PRIRONOR.Spectra.WebService.Instrument.Services {
    /// <summary>
    /// Maintains web service sessions for a SOAP web service
    /// </summary>
    public interface IWebServiceSessionStore<T> where T : WebServiceSession {
        /// <summary>
        /// Source of web service sessions for the instrument.
        /// </summary>
        T GetSession(string sessionId, object request);

        /// <summary>
        /// <value>true</value> if session store is in standalone mode, indicating that 
        /// the session store supports multiple web service sessions.
        /// </summary>
        bool StandaloneMode { get; set; }
    }
}
