using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;

using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.WebService.Instrument.Contracts;

namespace PRIRONOR.Spectra.WebService.Instrument.Services
{
    /// <summary>
    /// Handles all webservice functions which are not dedicated to a certain application
    /// </summary>
    public class SpectraInstrumentWebService : ISpectraInstrumentWebService, ISpectraLoginWebService, IDisposable

    {
        /// <summary>
        /// Tick interval in milliseconds. It is also the elapsed-time amount passed to
        /// CheckClientTimeout on every tick.
        /// </summary>
        private const int TimerPeriod = 5000; /* interval for checking timeout of clients */

        private static readonly ILog Log = LogManager.GetLogger(typeof(SpectraInstrumentWebService));

        private readonly InstrumentInfo _instrumentInfo;
        private readonly ISyncWorker _worker;
        private readonly SpectraTimer _timer;

        /// <summary>
        /// Keyed by WebServiceSessionStore.ClientType. Entries are only ever added, never removed.
        /// </summary>
        private Dictionary<string, ClientTypeRegistration> _clientTypeRegistration;

        /// <summary>
        /// Constructor to define the used instrument info shown in the diagnostic window.
        /// </summary>
        /// <param name="worker">reference to the worker which is used to let all called methods run in correct thread context</param>
        /// <param name="instrumentInfo">Information about the device which handles the web service communication</param>
        /// <exception cref="ArgumentNullException"><paramref name="worker"/> or <paramref name="instrumentInfo"/> is null</exception>
        public SpectraInstrumentWebService(ISyncWorker worker, InstrumentInfo instrumentInfo)
        {
            if (worker == null)
                throw new ArgumentNullException("worker");

            if (instrumentInfo == null)
                throw new ArgumentNullException("instrumentInfo");

            _worker = worker;
            _instrumentInfo = instrumentInfo;
            _clientTypeRegistration = new Dictionary<string, ClientTypeRegistration>();
            // The timer receives the same worker that OnChannelClosed uses. Periodic checking
            // starts in the constructor, so the timer ticks even before any client type is
            // registered; with no registrations the loop simply does nothing.
            _timer = new SpectraTimer(OnTimerExpired, true, worker);
            _timer.StartPeriodic(TimerPeriod);
        }

        /// <summary>
        /// Registers a webservice client implementation in connection the used webservice session store.
        /// </summary>
        /// <param name="webServiceSessionStore">webservice session store which is hosted by the user control</param>
        /// <param name="loginHandler">implementation of <see cref="ISpectraLoginWebService"/> to handle login requests</param>
        /// <exception cref="ArgumentNullException"><paramref name="webServiceSessionStore"/> or <paramref name="loginHandler"/> is null</exception>
        /// <exception cref="InvalidOperationException">client type of <paramref name="webServiceSessionStore"/> is registered already by opening of another session session store</exception>
        public void RegisterClientType(WebServiceSessionStore webServiceSessionStore, ISpectraLoginWebService loginHandler)
        {
            if (webServiceSessionStore == null)
                throw new ArgumentNullException("webServiceSessionStore");

            if (loginHandler == null)
                throw new ArgumentNullException("loginHandler");

            // The explicit check is needed because Dictionary.Add would throw ArgumentException on
            // a duplicate key. Each client type can have exactly one store and login handler.
            if (_clientTypeRegistration.ContainsKey(webServiceSessionStore.ClientType))
                throw new InvalidOperationException("cannot register duplicate client type " + webServiceSessionStore.ClientType);

            _clientTypeRegistration.Add(webServiceSessionStore.ClientType,
                                        new ClientTypeRegistration
                                        {
                                            WebServiceSessionStore = webServiceSessionStore,
                                            LoginHandler = loginHandler
                                        });
        }

        #region SpectraInstrumentWebService service methods

        /// <summary>
        /// Simple reply to client command Ping
        /// </summary>
        /// <param name="request">Ping request message</param>
        /// <returns>Ping reply message</returns>
        public PingReply Ping(Ping request)
        {
            Log.Debug("<- sending ping reply");
            return new PingReply();
        }

        /// <summary>
        /// Reply to client to receive the information about the instrument
        /// </summary>
        /// <param name="request">GetInstrumentInfo request message</param>
        /// <returns>Information about the device which handles the web service communication</returns>
        public GetInstrumentInfoReply GetInstrumentInfo(GetInstrumentInfo request)
        {
            Log.Debug("<- sending GetInstrumentInfo reply");
            return new GetInstrumentInfoReply
                   {
                       Result = _instrumentInfo,
                   };
        }

        /// <summary>
        /// Creates a new session for a remote client. A unique session id is generated.
        /// </summary>
        /// <param name="request">OpenSession request message</param>
        /// <returns>OpenSession reply message containing the new session id</returns>
        /// <exception cref="FaultException{SpectraInstrumentFault}">is thrown if the client type to open session has not been registered.</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "log4net.ILog.InfoFormat(System.String,System.Object[])")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public OpenSessionReply OpenSession(OpenSession request)
        {
            // An unregistered or missing client type faults here, before the store creates any
            // session.
            var clientTypeRegistration = GetClientTypeRegistration(request.ClientType);
            var sessionId = clientTypeRegistration.WebServiceSessionStore.CreateSession(request.ClientName, request.ClientVersion);

            // The guard skips building the format arguments when debug logging is off.
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture, "<- sending OpenSession reply to client '{0}, type '{1}', version '{2}', session id = '{3}'", request.ClientName, request.ClientType, request.ClientVersion, sessionId);
            }

            return new OpenSessionReply { SessionId = sessionId };
        }

        /// <summary>
        /// Signals to the web service that the client is still alive.
        /// </summary>
        /// <param name="request">KeepSessionAlive request message</param>
        /// <returns>information about the remaining time when this session will timeout</returns>
        /// <exception cref="WebServiceSessionException">is thrown if the client type session id the client wants to reuse is not handled by the client type session store</exception>
        public KeepSessionAliveReply KeepSessionAlive(KeepSessionAlive request)
        {
            var clientTypeRegistration = GetClientTypeRegistration(request.ClientType);
            // The session is resolved through the store of the client type named in the request. A
            // session id is therefore only valid together with the client type it was opened for.
            var session = clientTypeRegistration.WebServiceSessionStore.GetBaseSession(request.SessionId, request);

            session.OnKeepSessionAlive();

            // The reply carries the session's inactivity value after the keep-alive has been
            // applied.
            return new KeepSessionAliveReply { UserInactivitySeconds = session.UserInactivitySeconds };
        }

        /// <summary>
        /// Receives the public key of the remote client to enable encrypted communication between client and instrument
        /// </summary>
        /// <param name="request">RegisterClientPublicKey request message containing the public key</param>
        /// <returns>RegisterClientPublicKey reply message</returns>
        /// <exception cref="FaultException{SpectraInstrumentFault}">is thrown if the client type to register the public key has not been registered.</exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public RegisterClientPublicKeyReply RegisterClientPublicKey(RegisterClientPublicKey request)
        {
            var clientTypeRegistration = GetClientTypeRegistration(request.ClientType);

            Log.Debug("-> forward RegisterClientPublicKey request to application");
            // The application's reply is returned to the client unchanged.
            return clientTypeRegistration.LoginHandler.RegisterClientPublicKey(request);
        }

        /// <summary>
        /// Shows the instrument's login screen on the instrument monitor user interface.
        /// The user may use this screen to grant or deny access for this remote client.
        /// </summary>
        /// <param name="request">ShowLoginScreen request message</param>
        /// <returns>ShowLoginScreen reply message</returns>
        /// <exception cref="FaultException{SpectraInstrumentFault}">is thrown if the client type to show the login screen has not been registered.</exception>
        public ShowLoginScreenReply ShowLoginScreen(ShowLoginScreen request)
        {
            // For ShowLoginScreen the client type sits inside the nested Request. A missing
            // Request is reported as ClientTypeMissing here, before the lookup would dereference
            // it.
            if (request.Request == null)
                throw new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.ClientTypeMissing, "ShowLoginScreen without Request");

            var clientTypeRegistration = GetClientTypeRegistration(request.Request.ClientType);

            Log.Debug("-> forward ShowLoginScreen request to application");
            // The reply comes from the registered application, which handles the user's grant or
            // deny decision.
            return clientTypeRegistration.LoginHandler.ShowLoginScreen(request);
        }

        /// <summary>
        /// Closes the session opened before connected to the client who requests the command.
        /// Here it is checked whether the client session id is valid.
        /// </summary>
        /// <param name="request">CloseSession request message</param>
        /// <returns>CloseSession reply message</returns>
        /// <exception cref="FaultException{SpectraInstrumentFault}">is thrown if the client type to close the session has not been registered.</exception>
        public CloseSessionReply CloseSession(CloseSession request)
        {
            var clientTypeRegistration = GetClientTypeRegistration(request.ClientType);
            var closedSession = clientTypeRegistration.WebServiceSessionStore.CloseSession(request.SessionId, request.SwitchToStandaloneMode);

            // A null result means the store closed nothing. The client still receives an empty
            // reply and no fault.
            if (closedSession != null)
                Log.Info("-> closed session id '" + request.SessionId + "' requested by client '" + closedSession.ClientName + "' on channel '" + closedSession.Channel.Name + "'");

            return new CloseSessionReply();
        }

        /// <summary>
        /// Helper method to get the the <see cref="ClientTypeRegistration"/> of an registered client type.
        /// </summary>
        /// <param name="clientType">type of client</param>
        /// <returns>registration data of the client type</returns>
        /// <exception cref="FaultException{SpectraInstrumentFault}">is thrown if the client type to close the session has not been registered.</exception>
        private ClientTypeRegistration GetClientTypeRegistration(string clientType)
        {
            // A null or empty type gives ClientTypeMissing, while a type that was never registered
            // gives UnknownClientType. Clients can therefore tell a malformed request from an
            // unsupported client.
            if (String.IsNullOrEmpty(clientType))
                throw new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.ClientTypeMissing, "ClientType must contain a value");

            ClientTypeRegistration clientInfo;
            // Lookup uses the dictionary's default comparer, which is ordinal and case-sensitive.
            // The client must send exactly the string the store was registered with.
            if (!_clientTypeRegistration.TryGetValue(clientType, out clientInfo))
            {
                throw new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.UnknownClientType, "ClientType = '" + clientType + "'");
            }
            return clientInfo;
        }

        /// <summary>
        /// Periodic timer callback methode to check the timeout of an semote client session.
        /// </summary>
        private void OnTimerExpired()
        {
            foreach (var clientTypeRegistration in _clientTypeRegistration.Values)
            {
                // Each tick reports TimerPeriod as the elapsed time to every store, so session
                // timeouts advance in 5000 ms steps. If the period changes, the store sees the new
                // value too, because it comes from this same constant.
                clientTypeRegistration.WebServiceSessionStore.CheckClientTimeout(TimerPeriod);
            }
        }

        #endregion

        #region Private class to use registration data in the registered dictionary


        /// <summary>
        /// Pairs the session store and the login handler that were registered together for one
        /// client type.
        /// </summary>
        private class ClientTypeRegistration
        {
            /// <summary>
            /// Reference to the user control's webservice session store
            /// </summary>
            public WebServiceSessionStore WebServiceSessionStore { get; set; }

            /// <summary>
            /// Reference to the user control's login handler
            /// </summary>
            public ISpectraLoginWebService LoginHandler { get; set; }
        }
        #endregion #region Private class to use registration data in the registered dictionary

        #region Methods to manage resources and close the user control
        /// <summary>
        /// Closes all sessions which uses the provided <paramref name="channel"/>.
        /// This method waits synchronously until all worker tasks to trigger the log out event are finisched
        /// to ensure block shutdown of instrument monitor
        /// until all remote clients are removed from the display.
        /// </summary>
        /// <param name="channel">The wcf communication channel which is closed</param>
        /// <returns>number of closed sessions</returns>
        public int OnChannelClosed(WebServiceChannel channel)
        {
            // The caller blocks until the task below has run on the worker. All stores are closed
            // in one task, and the result is the total number of sessions closed across all client
            // types for this channel.
            return _worker.DoSyncTask(() =>
            {
                int closedSessionCount = 0;
                // The same channel can hold sessions of several client types, so every registered
                // store is asked, not just one.
                foreach (var clientTypeRegistration in _clientTypeRegistration.Values)
                {
                    closedSessionCount += clientTypeRegistration.WebServiceSessionStore.CloseSessions(channel);
                }
                return closedSessionCount;
            }, 2000);
        }

        /// <summary>
        /// Manage resource cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the periodic timeout check stops here. Registrations and the sessions held
                // in their stores are left untouched.
                _timer.Dispose();
            }
        }
        #endregion #region Methods to manage resources and close the user control
    }
}
