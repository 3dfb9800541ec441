namespace PRIRONOR.Spectra.WebService.Instrument.Services {
    /// <summary>
    /// Factory type for creating web service sessions.
    /// </summary>
    public interface IWebServiceSessionFactory {
        /// <summary>
        /// Creates a new web service session.
        /// </summary>
        WebServiceSession CreateWebServiceSession(string sessionId, string clientName, string clientVersion);
    }
}
