using log4net;

namespace PRIRONOR.Spectra.WebService.Instrument.Services
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using PRIRONOR.Spectra.WebService.Instrument.Contracts;

	/// <summary>
	/// The web service session store class; keeps a reference to all WebService sessions for a SPECTRA instrument.
	/// </summary>
	public class WebServiceSessionStore
	{
		/// <summary>
		/// The Log instance.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(WebServiceSessionStore));

		/// <summary>
		/// The application supplies this factory. It is called while the store lock is held.
		/// </summary>
		private readonly IWebServiceSessionFactory _factory;

		/// <summary>
		/// The lock object for thread safety in this class.
		/// </summary>
		private readonly object _lock;

		/// <summary>
		/// A dictionary of the sessions by its session id.
		/// </summary>
		private readonly Dictionary<string, WebServiceSession> _sessions;

		/// <summary>
		/// Backing store for the <see cref="StandaloneMode"/> property.
		/// </summary>
		private bool _standaloneMode;

		/// <summary>
		/// Initializes a new instance of the <see cref="WebServiceSessionStore"/> class.
		/// </summary>
		/// <param name="clientType">Type of the client.</param>
		/// <param name="maxSessionCount">Max number of sessions.</param>
		/// <param name="clientInactivityTimeout">The client inactivity timeout (milli seconds).</param>
		/// <param name="factory">The factory (created by the application).</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="clientType"/> is <see langword="null"/> (<see cref="string.Empty"/>).
		/// -Or-
		/// <paramref name="factory"/> is <see langword="null"/> (<see cref="string.Empty"/>).
		/// </exception>
		protected WebServiceSessionStore(string clientType, int maxSessionCount, int clientInactivityTimeout, IWebServiceSessionFactory factory)
		{
			if (string.IsNullOrEmpty(clientType))
			{
				throw new ArgumentNullException("clientType");
			}
			if (factory == null)
			{
				throw new ArgumentNullException("factory");
			}
			ClientType = clientType;
			// MaxSessionCount is not range-checked. A value of zero or less makes every
			// CreateSession fail.
			MaxSessionCount = maxSessionCount;
			ClientInactivityTimeout = clientInactivityTimeout;
			_factory = factory;
			_lock = new object();
			_sessions = new Dictionary<string, WebServiceSession>();
		}

		/// <summary>
		/// Gets or sets the type of the client: in few words, the type (or SPECTRA machine) of the client 
		/// that started the instrument. An instrument that has sessions for several clients will have 
		/// exactly as many outputs.
		/// </summary>
		/// <value>The type of the client.</value>
		public string ClientType { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the session store is opened without a client, 
		/// in standalone mode; without receiving messages, only able to send messages.
		/// </summary>
		/// <value><see langword="true"/> if standalone mode; otherwise, <see langword="false"/>.</value>
		public bool StandaloneMode
		{
			get
			{
				lock (_lock)
				{
					return _standaloneMode;
				}
			}
			set
			{
				lock (_lock)
				{
					_standaloneMode = value;
				}
			}
		}

		/// <summary>
		/// Gets the number of sessions in this session store.
		/// </summary>
		/// <value>The session count.</value>
		public int SessionCount
		{
			get { return _sessions.Count; }
		}
		
		/// <summary>
		/// Gets or sets the max number of simultanous sessions for this session store.
		/// </summary>
		/// <value>The maximum number of sessions.</value>
		public int MaxSessionCount { get; set; }

		/// <summary>
		/// Gets or sets the client inactivity timeout value. The default value when this session store
		/// is created in a service constructor is <see cref="Int32.MaxValue"/>.
		/// </summary>
		/// <value>The client inactivity timeout in milli seconds.</value>
		public int ClientInactivityTimeout { get; set; }

		/// <summary>
		/// Creates a session and reserves a new session id.
		/// </summary>
		/// <param name="clientName">Name of the client as indicated by the request.</param>
		/// <param name="clientVersion">The client version.</param>
		/// <returns>The new session id.</returns>
		public virtual string CreateSession(string clientName, string clientVersion)
		{
			// In standalone mode this returns a null id instead of a fault, so callers must handle
			// null.
			if (StandaloneMode)
			{
				return null;
			}
			lock (_lock)
			{
				// The count check and the Add happen under one lock, so concurrent creates cannot
				// exceed the maximum.
				if (SessionCount >= MaxSessionCount)
				{
					throw WebServiceSessionHelper.CannotOpenSessionFault(clientName, "too many open sessions (" + SessionCount + ") for client type: " + ClientType);
				}
				string id = WebServiceSessionHelper.GetNewSessionId();
				WebServiceSession session;
				// TryGetSession takes the same lock again. This works because Monitor locks are
				// reentrant on the same thread.
				if (TryGetSession(id, out session))
				{
					throw WebServiceSessionHelper.CannotOpenSessionFault(clientName, "session id '" + id + "' already exists.");
				}
				// Any other thread touching the store waits while the factory runs.
				session = _factory.CreateWebServiceSession(id, clientName, clientVersion);
				if (session == null)
				{
					throw WebServiceSessionHelper.CannotOpenSessionFault(clientName, "session id '" + id + "' is not created by application.");
				}
				// These values are set after the factory returns, so they override anything the
				// factory assigned.
				session.ClientType = ClientType;
				session.ClientName = clientName;
				session.ClientInactivityTimeout = ClientInactivityTimeout;
				_sessions.Add(id, session);
				return id;
			}
		}

		/// <summary>
		/// Gets all sessions in an array. Making a copy in lock, and then return without lock, avoid multi-threading problems like:
		/// - InvalidOperationException (collection was modified).
		/// - Deadlock/hung threads
		/// </summary>
		/// <returns>The array of the sessions.</returns>
		public WebServiceSession[] GetSessionsArrayCopy()
		{
			WebServiceSession[] sessionCopy;
			lock (_lock)
			{
				sessionCopy = _sessions.Values.ToArray();
			}
			return sessionCopy;
		}

		/// <summary>
		/// Checks for sessions which have a client timeout and thus should be closed.
		/// </summary>
		/// <param name="timerPeriod">The timer period. Used to increment the <see cref="WebServiceSession.ClientInactivity"/> field.</param>
		/// <exception cref="ArgumentNullException">On internal error with <see langword="null"/> session.</exception>
		public virtual void CheckClientTimeout(int timerPeriod)
		{
			// Looping over a copy lets CloseSession remove entries during the loop.
			var sessionCopy = GetSessionsArrayCopy();
			foreach (var session in sessionCopy)
			{
				if (session.Channel.IsOpen)
				{
					// For example, a 1000 ms period and a 5000 ms timeout close the session on the
					// fifth tick with no request, because GetBaseSession resets the count to 0.
					int inactivity = session.ClientInactivity + timerPeriod;
					session.ClientInactivity = inactivity;
					if (inactivity >= session.ClientInactivityTimeout)
					{
						// The result is non-null only for the call that removed the session, so
						// the channel is closed once even when closes race.
						if (CloseSession(session.SessionId, false) != null)
						{
							Log.WarnFormat("-- closed session '{0}' after client '{1}' inactivity of {2} ms.", session.SessionId, session.ClientName, inactivity);
							// The channel is closed only after the session has left the store.
							session.Channel.CloseChannelAfterClientTimeout();
						}
					}
				}
				else
				{
					CloseSession(session.SessionId, false);
					Log.WarnFormat("-- closed session '{0}' for client '{1}' after channel has been closed.", session.SessionId, session.ClientName);
				}
			}
		}

		/// <summary>
		/// Closes the sessions in this session store that are related to the channel,
		/// for cases when the channel is closed irregularily.
		/// </summary>
		/// <param name="channel">The channel to filter the closing sessions on.</param>
		/// <returns>The number of sessions closed.</returns>
		public virtual int CloseSessions(WebServiceChannel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel");
			}
			WebServiceSession[] sessionCopy;
			lock (_lock)
			{
				// This is the same copy as in GetSessionsArrayCopy, for the same reason.
				sessionCopy = _sessions.Values.ToArray();
			}
			int closedSessions = 0;
			foreach (var session in sessionCopy)
			{
				// Channels are compared by reference.
				if (session.Channel == channel && CloseSession(session.SessionId, false) != null)
				{
					Log.Info("-> closed session id '" + session.SessionId + "' of client '" + session.ClientName + "' when closing channel.");
					closedSessions++;
				}
			}
			return closedSessions;
		}
		
		/// <summary>
		/// Closes the session with the given session id. Leaves the channel open. 
		/// <para>
		/// When using the <see cref="WebServiceSessionStore{T}.GetSession"/> method, 
		/// the <see cref="WebServiceSessionStore{T}.StandaloneMode" /> parameter will be false.
		/// </para>
		/// <para>
		/// The returned <see cref="WebServiceSession"/> instance will be live, until the garbage collector 
		/// removes it from memory. So in subsequential processing in the <b>service</b>, we are still able to access it.
		/// </para>
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="switchToStandalone">if set to <see langword="true" /> the session store is switched to standaone mode.</param>
		/// <returns>The session. <see langword="null" /> if no session with given id exists.</returns>
		/// <exception cref="T:PRIRONOR.Spectra.WebService.FaultException{T}"><see cref="M:CloseSession"/>
		/// for unknown session id, not same type as in session store.
		/// </exception>
		public virtual WebServiceSession CloseSession(string sessionId, bool switchToStandalone)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.NoSession, "CloseSession without session id for client type " + ClientType);
			}
			WebServiceSession session;
			lock (_lock)
			{
				// The lookup and the removal happen under one lock, so only one caller gets the
				// session back.
				if (TryGetSession(sessionId, out session))
				{
					_sessions.Remove(sessionId);
				}
				if (session != null)
				{
					// Standalone mode is switched on only when a session was actually closed.
					if (switchToStandalone && !StandaloneMode)
					{
						StandaloneMode = true;
						Log.Info("-> Switching to standalone mode for client type = " + ClientType);
					}
				}
			}
			if (session != null)
			{
				// This runs outside the lock and after removal, so overrides can call the store
				// and will no longer find this session.
				session.OnSessionClosed();
			}
			return session;
		}

		/// <summary>
		/// Tries to get the with the specified session id.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="session">The session.</param>
		/// <returns><see langword="true" /> if found session with the given id; otherwise <see langword="false" />.</returns>
		/// <exception cref="FaultException{T}"><paramref name="sessionId"/> is <see langword="null"/> (<see cref="string.Empty"/>).</exception>
		public bool TryGetSession(string sessionId, out WebServiceSession session)
		{
			// An empty id is a NoSession fault, not a false result.
			if (string.IsNullOrEmpty(sessionId))
			{
				throw new FaultException<SpectraInstrumentFault>(SpectraInstrumentFault.NoSession, "TryGetSession without session id for client type " + ClientType);
			}
			lock (_lock)
			{
				return _sessions.TryGetValue(sessionId, out session);
			}
		}

		/// <summary>
		/// Gets the session with the given session id as a <see cref="WebServiceSession"/>.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="request">The request message or DTO.</param>
		/// <returns>The session with the given id or throws exception.</returns>
		/// <exception cref="FaultException{T}"><see cref="SpectraInstrumentFault.UnknownSession"/>
		/// for unknown session id. <see cref="SpectraInstrumentFault.StandaloneMode"/> when called and session 
		/// store is in standalone mode.</exception>
		public virtual WebServiceSession GetBaseSession(string sessionId, object request)
		{
			// Call must contain a session id.
			if (string.IsNullOrEmpty(sessionId))
			{
				throw WebServiceSessionHelper.NoSessionFault(ClientType, request);
			}
			WebServiceSession session;
			if (!TryGetSession(sessionId, out session))
			{
				throw WebServiceSessionHelper.UnknownSessionFault(sessionId, request);
			}
			// The inactivity count is reset before the standalone check, so even a rejected
			// request counts as client activity.
			session.ClientInactivity = 0;
			if (StandaloneMode)
			{
				throw WebServiceSessionHelper.StandaloneModeFault(session.ClientName, request);
			}
			return session;
		}
	}
}
