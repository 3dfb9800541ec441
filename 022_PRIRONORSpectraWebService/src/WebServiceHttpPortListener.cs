/*
 * Exposes a dispatcher over HTTP, or over HTTPS when a certificate is supplied, on the local IPv4
 * address. Open builds a text-encoded, buffered transport listener and starts an accept loop. Each
 * accepted reply channel is opened, wrapped in a numbered WebServiceHttpChannel, announced with
 * FireChannelOpened and given its own receive loop. Each received request is handed synchronously
 * to the dispatcher, after which the loop is re-armed while the channel stays open, and an ended
 * or failed receive closes the channel. Errors in either loop are logged instead of thrown, so one
 * bad connection or message does not stop the port.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using log4net;
using Noemax.WCFX.Channels;
using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;
using RequestContext = Noemax.WCFX.Channels.RequestContext;

namespace PRIRONOR.Spectra.WebService
{
  /// <summary>
  /// A HTTP/HTTPS web-service port.
  /// </summary>
  public class WebServiceHttpPortListener : WebServicePortListener
  {
    /// <summary>
    /// Set only for TLS and read when Open configures the certificate.
    /// </summary>
    private readonly Stream _certificateStream;
    private readonly string _password;

    /// <summary>
    /// Creates a HTTP/HTTPS web-service port.
    /// </summary>
    /// <param name="dispatcher">dispatcher to use for any requests</param>
    /// <param name="tcpPort">TCP-port to listen on</param>
    /// <param name="webServiceName">last part of the URI - e.g. servicename</param>
    public WebServiceHttpPortListener(
      IWebServiceDispatcher dispatcher, int tcpPort, string webServiceName) :
      this(dispatcher, tcpPort, webServiceName, null, null)
    {
    }

    /// <summary>
    /// Creates a HTTP/HTTPS web-service port.
    /// </summary>
    /// <param name="dispatcher">dispatcher to use for any requests</param>
    /// <param name="tcpPort">TCP-port to listen on</param>
    /// <param name="webServiceName">last part of the URI - e.g. servicename</param>
    /// <param name="certificateStream">certificate to enable TLS, null for no TLS</param>
    /// <param name="password">certificate password, null for no TLS</param>
    public WebServiceHttpPortListener(
      IWebServiceDispatcher dispatcher, int tcpPort, string webServiceName, Stream certificateStream, string password)
      : base(dispatcher, MessageVersion.Soap11)
    {
      if (tcpPort <= 0)
      {
        throw new ArgumentOutOfRangeException("tcpPort");
      }
      if (string.IsNullOrEmpty(webServiceName))
      {
        throw new ArgumentNullException("webServiceName");
      }
      // Example: port 8080 and name spectra on address A give an address with scheme http, host A,
      // port 8080 and path spectra, and the port name HTTP:8080.
      var localIpAddress = Internet.LocalIpV4Address;
      if (certificateStream == null)
      {
        ServerAddress = new Uri(
          "http://" + localIpAddress + ":" + tcpPort + "/" + webServiceName);
        PortName = "HTTP:" + tcpPort;
      }
      else
      {
        ServerAddress = new Uri(
          "https://" + localIpAddress + ":" + tcpPort + "/" + webServiceName);
        PortName = "HTTPS:" + tcpPort;
        _certificateStream = certificateStream;
        _password = password;
        // Also passed to every channel created for this port.
        IsTransportEncrypted = true;
      }
    }

    /// <summary>
    /// Start listening give port. Keeps the plug open towards
    /// web-service requests.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "do not stop an instrument on wrong configuration.")]
    public void Open()
    {
      // The listener is built only once; a later call only re-checks its state.
      if (Listener == null)
      {
        var binding = new CustomBinding();

        BindingElement transport;
        if (!IsTransportEncrypted)
        {
          transport = new LiteHttpTransportBindingElement
            {
              TransferMode = TransferModeX.Buffered
            };
        }
        else
        {
          transport = new LiteHttpsTransportBindingElement
            {
              TransferMode = TransferModeX.Buffered
            };
        }

        var message = new TextMessageEncodingBindingElement
                          {
                            MessageVersion = SoapMessageVersion,
                          };
        // The encoder is added before the transport because a WCF custom binding requires the
        // transport element to come last.
        binding.Elements.Add(message);
        binding.Elements.Add(transport);
        var parameters = new BindingParameterCollection();
        if (IsTransportEncrypted)
        {
          // TLS takes the stored certificate stream and password as a binding parameter.
          var security = new NoemaxTlsAuthentication();
          security.SetCertificate(_certificateStream, _password.ToCharArray());
          parameters.Add(security);
        }

        Listener = binding.BuildChannelListener<IReplyChannel>(ServerAddress, parameters);
        // Opening waits at most five seconds, and the accept loop starts only after it returns.
        Listener.Open(TimeSpan.FromSeconds(5));
        Listener.BeginAcceptChannel(OnChannelAccepted, Listener);
      }
      if (Listener.State != CommunicationState.Opened)
      {
        throw new InvalidOperationException("could not open port" + PortName);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "do not stop an instrument on wrong configuration.")]
    private void OnChannelAccepted(IAsyncResult result)
    {
      var channelListener = (IChannelListener<IReplyChannel>)result.AsyncState;

      try
      {
        var replyChannel = channelListener.EndAcceptChannel(result);
        if (replyChannel != null)
        {
          // The channel is tracked before opening; if opening fails it is removed and aborted, and
          // the rethrow lands in the outer catch.
          ReplyChannels.Add(replyChannel);
          try
          {
            replyChannel.Open(TimeSpan.FromSeconds(5));
          }
          catch
          {
            ReplyChannels.Remove(replyChannel);
            replyChannel.Abort();
            throw;
          }
          // Numbers channel names, e.g. HTTP:8080/3 for the third accepted channel.
          ++LatestChannelNr;

          // NB: the http-channel is NOT a service-channel
          var channel = new WebServiceHttpChannel(
            PortName + "/" + LatestChannelNr, this, replyChannel);
          FireChannelOpened(channel);
          // With an infinite timeout the receive waits until a request arrives or the channel
          // closes.
          replyChannel.BeginTryReceiveRequest(
            TimeSpan.MaxValue, OnRequestReceived, channel);
        }
      }
      catch (Exception e)
      {
        Log.Error("> WebService port '" + PortName + "', event: " + e.Message, null);
      }

      // The accept loop is re-armed after both success and error, as long as the listener is open.
      if (channelListener.State == CommunicationState.Opened)
      {
        channelListener.BeginAcceptChannel(OnChannelAccepted, channelListener);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "do not stop an instrument when illegal messages are received.")]
    private void OnRequestReceived(IAsyncResult result)
    {
      var channel = (WebServiceHttpChannel)result.AsyncState;
      var replyChannel = channel.ReplyChannel;
      RequestContext requestContext = null;
      try
      {
        // A false result or a null context ends this channel's loop and leads to closing it.
        if (replyChannel.EndTryReceiveRequest(result, out requestContext) &&
            requestContext != null)
        {
          try
          {
            // The request is handled on this callback thread; the using only disposes the
            // RepliedMessage of the returned request.
            using (Dispatcher.HandleRequest(channel, requestContext).RepliedMessage)
            {
            }
          }
          catch (Exception e)
          {
            Log.Error("#> ERROR while handling WebService request on " + PortName, e);
            ((WebServiceHttpChannel)channel).LatestExceptionInFramework = e;
          }

          // Re-armed only while the channel is open; the return skips the close below.
          if (replyChannel.State == CommunicationState.Opened)
          {
            replyChannel.BeginTryReceiveRequest(TimeSpan.MaxValue, OnRequestReceived, channel);
            return;
          }
        }
      }
      catch (Exception e)
      {
        Log.Error("#> ERROR while waiting for WebService request on " + PortName, e);
        ((WebServiceHttpChannel)channel).LatestExceptionInFramework = e;
      }
      // Reached on every path except a successful re-arm: end of input, a closed channel or an
      // error.
      CloseChannel(channel, replyChannel, requestContext);
    }

    /// <summary>
    /// Pairs a dispatcher channel with the transport reply channel that the receive loop uses.
    /// </summary>
    private class WebServiceHttpChannel : WebServiceChannel
    {
      public readonly IReplyChannel ReplyChannel;

      public WebServiceHttpChannel(string channelName, WebServiceHttpPortListener port, IReplyChannel replyChannel)
        : base(channelName, port.SoapMessageVersion, null, port.IsTransportEncrypted)
      {
        ReplyChannel = replyChannel;
      }
    }
  }
}
