using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.Instrument.Services
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Security.Cryptography;
	using System.ServiceModel.Channels;

	/// <summary>
	/// Base class for a web service session.
	/// </summary>
	public class WebServiceSession
	{
		/// <summary>
		/// The Log instance.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(WebServiceSession));

		/// <summary>
		/// This lock guards only _notifyQueue. It is separate from the session store lock, so
		/// queueing never waits on store operations.
		/// </summary>
		private readonly object _notifyQueueLock;

		/// <summary>
		/// The queue of notify callbacks waiting to be sent.
		/// </summary>
		private List<object> _notifyQueue;
		
		/// <summary>
		/// Backing store for the <see cref="Channel"/> property.
		/// </summary>
		private WebServiceChannel _channel;

		/// <summary>
		/// Initializes a new instance of the <see cref="WebServiceSession"/> class.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <exception cref="ArgumentNullException"><paramref name="sessionId"/> is <see langword="null"/>.</exception>
		public WebServiceSession(string sessionId)
		{
			if (string.IsNullOrEmpty(sessionId))
			{
				// An empty id is rejected here as well, with the same exception type.
				throw new ArgumentNullException("sessionId");
			}
			SessionId = sessionId;
			_notifyQueueLock = new object();
			// The constructor must run inside a request, because it binds the session to the
			// channel of the request being handled.
			_channel = WebServiceRequest.Current.Channel;
		}

		/// <summary>
		/// Update the <see cref="Channel"/> property inside an <b>application service method</b>.
		/// </summary>
		public void UpdateNotifyChannelReference()
		{
			// Rebinds the session to the current request's channel, so later notifications go to
			// that channel.
			_channel = WebServiceRequest.Current.Channel;
		}

		/// <summary>
		/// Called when the session is closed, after the session has been removed from the session store.
		/// </summary>
		public virtual void OnSessionClosed()
		{
			// no op.
		}

		/// <summary>
		/// Called by the framework thread after the client has called <b>KeepSessionAlive</b>.
		/// </summary>
		public virtual void OnKeepSessionAlive()
		{
			// no op.
		}

		/// <summary>
		/// Gets the public encryption key - allows the instrument application to send encrypted data.
		/// </summary>
		/// <value>The public encryption key.</value>
		public RSAParameters PublicEncryptionKey { get; set; }

		/// <summary>
		/// Gets the session id.
		/// </summary>
		/// <remarks>
		/// This property is read-only and can only be set in the constructor.
		/// </remarks>
		public string SessionId { get; private set; }

		/// <summary>
		/// Gets the type of the client, as set by the session store.
		/// </summary>
		public string ClientType { get; internal set; }

		/// <summary>
		/// Gets the name of the client, as set by the session store.
		/// </summary>
		public string ClientName { get; internal set; }

		/// <summary>
		/// Gets or sets the client inactivity in milli seconds.
		/// </summary>
		public int ClientInactivity { get; set; }

		/// <summary>
		/// Gets the client inactivity timeout in milli seconds.
		/// </summary>
		public int ClientInactivityTimeout { get; internal set; }

		/// <summary>
		/// Gets or sets the user inactivity in seconds.
		/// </summary>
		public int UserInactivitySeconds { get; set; }

		/// <summary>
		/// Gets the channel used to communicate with the client.
		/// </summary>
		public WebServiceChannel Channel
		{
			get { return _channel; }
		}

		/// <summary>
		/// Gets a value indicating whether the session has any notified messages waiting to be sent.
		/// </summary>
		/// <value><see langword="true"/> if this instance has notify callbacks; otherwise, <see langword="false"/>.</value>
		public bool HasNotifyCallbacks
		{
			// A null queue means nothing is waiting. The list is created on the first add and
			// detached on dequeue, so it is never held here empty.
			get { lock (_notifyQueueLock) { return _notifyQueue != null; } }
		}

		/// <summary>
		/// Sends a generic notify message to the client - without using the notify queue.
		/// </summary>
		/// <param name="messageContractDto">The message contract DTO (definitive SPECTRA message name).</param>
		/// <param name="longPollResponseDto">The long poll response DTO (result class for long poll request).</param>
		/// <param name="webServiceNamespace">The web service namespace.</param>
		/// <param name="action">The action for the message, where namespace + action together should be unique.</param>
		/// <returns><see langword="true" /> if the notify was sent; otherwise <see langword="false" />.
		/// <para>
		/// False means close the session - the client is likely not able to receive anymore.
		/// </para>
		/// </returns>
		/// <exception cref="ArgumentNullException">Something is wrong in the parameters.</exception>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = @"do not stop an instrument when illegal messages are sent by the application.")]
		public virtual bool SendNotification(object messageContractDto, object longPollResponseDto, string webServiceNamespace, string action)
		{
			// All four arguments are checked, even though each path uses only some of them.
			ParameterHelper.ThrowIfNull(messageContractDto, "messageContractDto");
			ParameterHelper.ThrowIfNull(longPollResponseDto, "longPollResponseDto");
			ParameterHelper.ThrowIfNullOrEmpty(webServiceNamespace, "webServiceNamespace");
			ParameterHelper.ThrowIfNullOrEmpty(action, "action");
			// A false result here tells the caller to close the session.
			if (_channel == null || !_channel.IsOpen)
			{
				return false;
			}
			// Without a callback delegate the client must fetch notifications itself. The
			// long-poll response DTO is queued, not the message contract.
			if (_channel.SendCallbackMessage == null)
			{
				// no callback, put it on the queue.
				lock (_notifyQueueLock)
				{
					if (_notifyQueue == null)
					{
						_notifyQueue = new List<object>();
					}
					_notifyQueue.Add(longPollResponseDto);
				}
			}
			else
			{
				// Callback, send it directly!
				try
				{
					// The serializer is built for the runtime type of the DTO in the given
					// namespace.
					var serializer = new WebServiceAnyTypeSerializer(messageContractDto.GetType(), webServiceNamespace);
					Message message = Message.CreateMessage(_channel.SoapMessageVersion, action, messageContractDto, serializer);
					_channel.SendCallbackMessage(message);
				}
				catch (Exception ex)
				{
					// The exception is kept on the channel and logged instead of thrown, so a bad
					// message does not stop the instrument.
					_channel.LatestExceptionInFramework = ex;
					Log.Error("ERROR while sending callback to WebClient on channel " + _channel.Name, ex);
					return false;
				}
			}
			// This is also true when the notification was only queued.
			return true;
		}

		/// <summary>
		/// Sends a generic notify message to the client - without using the notify queue.
		/// <para>The action for the message will be generated as a combination of the name space and the class name.</para>
		/// </summary>
		/// <param name="messageContractDto">The message contract DTO (definitive SPECTRA message name).</param>
		/// <param name="longPollResponseDto">The long poll response DTO (result class for long poll request).</param>
		/// <param name="webServiceNamespace">The web service namespace.</param>
		/// <returns><see langword="true" /> if the notify was sent; otherwise <see langword="false" />.
		/// <para>
		/// False means close the session - the client is likely not able to receive anymore.
		/// </para>
		/// </returns>
		/// <exception cref="ArgumentNullException">Something is wrong in the parameters.</exception>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = @"do not stop an instrument when illegal messages are sent by the application.")]
		public virtual bool SendNotification(object messageContractDto, object longPollResponseDto, string webServiceNamespace)
		{
			ParameterHelper.ThrowIfNull(messageContractDto, "messageContractDto");
			ParameterHelper.ThrowIfNull(longPollResponseDto, "longPollResponseDto");
			ParameterHelper.ThrowIfNullOrEmpty(webServiceNamespace, "webServiceNamespace");
			// For example, namespace "urn:a" and DTO type "Started" give the action
			// "urn:a/Started".
			string action = StringHelper.Format("{0}/{1}", webServiceNamespace, messageContractDto.GetType().Name);
			return SendNotification(messageContractDto, longPollResponseDto, webServiceNamespace, action);
		}

		/// <summary>
		/// Dequeues all notify callbacks created by a web service method call.
		/// </summary>
		/// <returns>The notify callbacks.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = @"Performance and readability.")]
		public List<object> DequeueAllNotifyCallbacks()
		{
			List<object> queue;
			lock (_notifyQueueLock)
			{
				// The list is swapped out under the lock, so each queued item is returned exactly
				// once. The caller gets null when nothing is queued and owns the returned list.
				queue = _notifyQueue;
				_notifyQueue = null;
			}
			return queue;
		}
	}
}
