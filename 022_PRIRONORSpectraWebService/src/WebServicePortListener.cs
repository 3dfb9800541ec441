using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Noemax.WCFX.Channels;
using log4net;
using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;
using RequestContext = Noemax.WCFX.Channels.RequestContext;

namespace PRIRONOR.Spectra.WebService
{
	/// <summary>
	/// Reprezentuje port pe care se asculta cereri de webservice-uri.<br/>
	/// Populeaza un event cu webservice-urile primite.
	/// </summary>
	public class WebServicePortListener: IDisposable
	{
		/// <summary>
		/// Clasa de baza. Pentru crearea efectiva a listener-ului se va folosi un IChannelListener si alt reply channel. 
		/// </summary>
		/// <param name="dispatcher">Dispecerul care primeste cererile de webservice-uri</param>
		/// <param name="soapMessageVersion">Soap version 1.1 or 1.2</param>
		protected WebServicePortListener(IWebServiceDispatcher dispatcher, MessageVersion soapMessageVersion)
		{
			if (dispatcher == null)
				throw new ArgumentNullException("dispatcher");

            // The logger is named after the runtime derived type, not this base class.
            Log = LogManager.GetLogger(GetType());
			Dispatcher = dispatcher;
			ReplyChannels = new List<IReplyChannel>();
			SoapMessageVersion = soapMessageVersion;
			// Placeholder shown in log messages until a derived class sets the real port name.
			PortName = "<unknown port>";
		}


		#region properties

        protected ILog Log
        {
            get; private set;
        }

		/// <summary>
		/// Lista de canalele de reply cu care se aluca clientul. 
        /// In acesti channel-uri ajung mesajele trimise inapoi clientului. 
        /// E un channel diferit fata de acela pe care se face 'Accept' nou. 
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		protected List<IReplyChannel> ReplyChannels
		{
			get; private set;
		}

		/// <summary>
		/// Dispecerul care face treaba cu webservice-urile
		/// </summary>
		protected IWebServiceDispatcher Dispatcher
		{
			get; private set;
		}

		/// <summary>
		/// Soap version 1.1 or 1.2
		/// </summary>
		protected MessageVersion SoapMessageVersion
		{
			get; private set;
		}

		/// <summary>
		/// Vizeaza pe un message channel.<br/>
		/// Pentru fiecare mesaj primit face cate un reply channel pe care raspunde.
		/// </summary>
		protected IChannelListener<IReplyChannel> Listener
		{
			get; set;
		}


		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
		protected int LatestChannelNr	// e pentru debugging, sa stim daca multe canale se creeaza sau nu
		{
			get; set;
		}

		/// <summary>
		/// Adresa serverului care a primit webservice-ul si care a trimis cererea.
		/// </summary>
		public Uri ServerAddress
		{
			get; protected set;
		}

		/// <summary>
		/// Numele portului pe care asculta primirea webservice-lui la momentul curent
		/// </summary>
		public string PortName
		{
			get; protected set;
		}

		public bool IsTransportEncrypted
		{
            get; protected set;
 		}


		#endregion properties


		#region events public

		// trick for syncronizing event accessor methods (synchronized locks only on 'this')
		public event EventHandler<ChannelEventArgs> ChannelOpened
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add		{ m_channelOpened += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{ m_channelOpened -= value; }
		}
		EventHandler<ChannelEventArgs> m_channelOpened;

		public event EventHandler<ChannelEventArgs> ChannelClosed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add		{ m_channelClosed += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{ m_channelClosed -= value; }
		}
		EventHandler<ChannelEventArgs> m_channelClosed;


		public bool IsChannelClosedHandlerRegistered
		{
			get { return (m_channelClosed != null); }
		}


		#endregion events public


		#region protected fire-events

		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		protected void FireChannelOpened(WebServiceChannel channel)
		{
			// The local copy keeps a handler removed on another thread from leaving a null
			// delegate between the check and Invoke.
			var handler = m_channelOpened;
			if (handler != null)
				handler.Invoke(this, new ChannelEventArgs {Port = this, Channel = channel});
		}

		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
		protected void FireChannelClosed(WebServiceChannel channel)
		{
			var handler = m_channelClosed;
			if (handler != null)
				handler.Invoke(this, new ChannelEventArgs {Port = this, Channel = channel});
		}

		#endregion protected fire-events


		#region implements IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Inchide pe dinauntru serviciul. Netinue cont muult de ...cat s-a primit.
		/// Metoda nu e thread safe.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="shutdown")]
		protected virtual void Dispose(bool isDisposingAndNotFinalizing)
		{
			// Only an explicit Dispose does any work; the finalizer path closes nothing. Setting
			// Listener to null makes a second Dispose skip this block.
			if (isDisposingAndNotFinalizing && Listener != null)
			{
				try
				{
					// Waits up to 10 seconds for a graceful close. Any failure falls back to Abort
					// so shutdown always continues to the reply channels.
					Listener.Close(TimeSpan.FromSeconds(10));
				}
				catch
				{
					Listener.Abort();
				}

				IReplyChannel[] channels;
				// Close runs on a snapshot taken under the lock, so changes to ReplyChannels while
				// channels close cannot break the loop, and the lock is not held during Close.
				lock (ReplyChannels)
					channels = ReplyChannels.ToArray();

				// inchidem canalele create si pus in coada
				foreach (IReplyChannel channel in channels)
				{
					try
					{
						channel.Close();
					}
					catch (Exception ex)
					{
						Log.Error("#> ERROR while disposing channel on port " + PortName, ex);
						// One channel failing to close is logged and aborted, so the remaining
						// channels still get closed.
						channel.Abort();
					}
				}

				Listener = null;
				Log.Info("WebService port '" + PortName + "' closed.");
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="do not stop an instrument when illegal messages are received.")]
		protected bool CloseChannel(WebServiceChannel channel, IReplyChannel replyChannel, RequestContext latestRequest)
		{
			try
			{
				// Daca URGENT si se cere o cerere asincrona in acelasi timp cu una sincrona se poate ajunge aici, 
				// deci cerere gen URGENT_WS_STATUS si apoi se cere ulterior comanda inchidere canal.
				channel.IsOpen = false;

                if (latestRequest != null)
				{
					// The pending request is aborted, and disposed if it is IDisposable, before
					// its reply channel is closed.
					latestRequest.Abort();
					IDisposable disposable = latestRequest as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
				replyChannel.Close();
			}
			catch (Exception ex)
			{
				Log.Error("#> ERROR while closing channel on port " + PortName, ex);
			}

			// Close errors are only logged, so removal and the ChannelClosed event still happen.
			// If the reply channel is already gone from the list, this returns false and raises no
			// event, so ChannelClosed fires only for the call that removes it. The event is raised
			// outside the lock.
			lock (ReplyChannels)
			{
				// remove channel in case Abort or other remove the channel before call of OnReceive-async
				if (!ReplyChannels.Remove(replyChannel))
					return false;
			}

			FireChannelClosed(channel);
			return true;
		}
		#endregion implements IDisposable
	}
}
