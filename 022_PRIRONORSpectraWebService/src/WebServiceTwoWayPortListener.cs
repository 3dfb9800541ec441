namespace PRIRONOR.Spectra.WebService {
    using System;
    using System.Net;
    using System.ServiceModel.Channels;
    using System.Net.Sockets;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.WebService.TwoWayChannel;
    using Noemax.WCFX.Channels;
    using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;
    using RequestContext = Noemax.WCFX.Channels.RequestContext;

    /// <summary>
    /// Listens to a COM port and creates new channels on accepting new connections from WebService clients.
    /// </summary>
    public class WebServiceTwoWayPortListener : WebServicePortListener {
        private int _rejectedSocketCount;

        /// <summary>
        /// Creates an uninitialized, non-open COM port listener. Call Open to open the port.
        /// </summary>
        public WebServiceTwoWayPortListener(IWebServiceDispatcher dispatcher) 
            : base(dispatcher, TwoWayBinding.TwoWayMessageVersion) {
                MaxOpenChannelCount = 10;
        }

        /// <summary>
        /// Creates an uninitialized, non-open COM Port listener for having only 1 client connected at the time. Call Open to open the COM port.
        /// </summary>
        public WebServiceTwoWayPortListener(IWebServiceDispatcher dispatcher, ServerComTwoWayBinding comBinding, int portNumber) 
            : base(dispatcher, TwoWayBinding.TwoWayMessageVersion) {
                MaxOpenChannelCount = 10;
                ServerAddress = new Uri("com://COM" + portNumber + ":");
                PortName = "COM" + portNumber + ":";

                // creates / opens externally usable COM port
                Listener = comBinding.BuildChannelListener<IReplyChannel>(ServerAddress, new BindingParameterCollection());
        }

        /// <summary>
        /// Creates an uninitialized, non-open Tcp Port listener. Call Open to open the port.
        /// </summary>
        public WebServiceTwoWayPortListener(IWebServiceDispatcher dispatcher, ServerTcpTwoWayBinding tcpBinding, string ipAddress, int portNumber) 
            : base(dispatcher, TwoWayBinding.TwoWayMessageVersion) {
                ParameterHelper.ThrowIfNullOrEmpty(ipAddress, "ipAddress");
                MaxOpenChannelCount = 10;
                ServerAddress = new Uri("net.tcp://" + ipAddress + ":" + portNumber);
                PortName = "TCP:" + portNumber;

                // creates / opens externally usable TCP port
                Listener = tcpBinding.BuildChannelListener<IReplyChannel>(ServerAddress, new BindingParameterCollection());
        }

        /// <summary>
        /// Creates an uninitialized, non-open Tcp Port listener. Call Open to open the port.
        /// </summary>
        public WebServiceTwoWayPortListener(IWebServiceDispatcher dispatcher, ServerTcpTwoWayBinding tcpBinding, int portNumber) 
            : base(dispatcher, TwoWayBinding.TwoWayMessageVersion) {
                MaxOpenChannelCount = 10;
                ServerAddress = new Uri("net.tcp://" + IPAddress.Any + ":" + portNumber);
                PortName = "TCP:" + portNumber;

                // creates / opens externally usable TCP port
                Listener = tcpBinding.BuildChannelListener<IReplyChannel>(ServerAddress, new BindingParameterCollection());
        }

        /// <summary>
        /// Opens this listener for connections. The listener is then ready to accept connections
        /// on the specified port. Closes an already open port with new parameters.
        /// Throws exceptions on I/O errors.
        /// </summary>
        public void Open() {
            // Opens with a 5 second limit and then starts the first accept. Each later accept is
            // started from OnChannelAccepted, so this is the only place the accept loop begins.
            Listener.Open(TimeSpan.FromSeconds(5));
            var accept = Listener.BeginAcceptChannel(OnChannelAccepted, Listener);
            if (accept == null) {
                throw new InvalidOperationException("listener could not be opened for port " + PortName);
            }
            
            // If the accept finished on this call, OnChannelAccepted has already run and started
            // the next accept, so the listening message is only logged when an accept is still
            // pending.
            if (!accept.CompletedSynchronously) {
                Log.Info("WebServiceTwoWayPortListener '" + PortName + "' is listening for connections...");
            }

            // Checked after the accept has begun, so a listener that failed to reach Opened throws
            // here rather than failing quietly.
            if (Listener.State != System.ServiceModel.CommunicationState.Opened) {
                throw new InvalidOperationException("could not open port" + PortName);
            }
        }

        /// <summary>
        /// Gets or sets maximum amount of client channels allowed to be open simultaneously (when opening new channels, an exception will be raised instead, saying max channel count is reached).
        /// </summary>
        public int MaxOpenChannelCount { get; set; }

        /// <summary>
        /// Notifies that a new channel has been established with this listener.
        /// Begins receiving requests for the channel and listen for further channel accepts.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "do not stop an instrument on wrong configuration.")]
        private void OnChannelAccepted(IAsyncResult result) {
            // AsyncState is the listener passed to BeginAcceptChannel, so the callback keeps using
            // the listener that started this accept.
            var listener = (IChannelListener<IReplyChannel>)result.AsyncState;
            try {
                var replyChannel = listener.EndAcceptChannel(result);
                if (replyChannel != null) {
                    // ReplyChannels is compared with MaxOpenChannelCount before a channel is
                    // added. With the default of 10, the eleventh client is closed while ten
                    // channels are open.
                    if (ReplyChannels.Count < MaxOpenChannelCount) {
                        ReplyChannels.Add(replyChannel);
                        // The channel is added to ReplyChannels before Open. If Open throws, the
                        // entry is removed again and the channel is aborted.
                        try {
                            replyChannel.Open(TimeSpan.FromSeconds(5));
                        } catch {
                            ReplyChannels.Remove(replyChannel);
                            replyChannel.Abort();
                            throw;
                        }
                        // Channel numbers only go up and are never reused, so names such as
                        // "COM3:/1" and "COM3:/2" stay apart in the log.
                        LatestChannelNr++;

                        // replies and request must share channel since they are interdependent
                        Action<System.ServiceModel.Channels.Message> callback = ((TwoWayReplyChannel)replyChannel).SendCallbackMessage;

                        // create a new WebService channel
                        var channel = new WebServiceTwoWayChannel(PortName + "/" + LatestChannelNr, this, callback, replyChannel);
                        // Subscribers hear about the channel before its first receive begins.
                        FireChannelOpened(channel);
                        // TimeSpan.MaxValue means the receive never times out, so an idle client
                        // keeps its slot until the channel is closed.
                        replyChannel.BeginTryReceiveRequest(TimeSpan.MaxValue, OnRequestReceived, channel);

                        // Any accepted client resets the count, so a new run of rejections starts
                        // logging again.
                        _rejectedSocketCount = 0;
                    } else {
                        try {
                            _rejectedSocketCount++;
                            replyChannel.Close();
                            // At most 9 rejections in a row are logged. After that they are
                            // counted but not logged until a client is accepted.
                            if (_rejectedSocketCount < 10) { // to avoid flooding log if attacked with denial of service calls
                                Log.Error("#> WebService client rejected. Max channel count = "
                                    + MaxOpenChannelCount + " reached on port " + PortName);
                            }
                        } catch (Exception ex) {
                            Log.Error("#> ERROR while rejecting a client on port " + PortName, ex);
                        }
                    }
                }

            } catch (Exception ex) {
                Log.Error("> WebService IO stream port '" + PortName + "', event: " + ex.Message, null);
            }

            // The next accept is started on every path, even after an error, as long as the
            // listener is still Opened. Once the listener closes, this callback chain ends.
            if (listener.State == System.ServiceModel.CommunicationState.Opened) {
                listener.BeginAcceptChannel(OnChannelAccepted, listener);
            }
        }

        /// <summary>
        /// Notifies that a new SOAP request has been received from a client (e.g. a command to an instrument).
        /// After each received request we need to listen for new messages.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "do not stop an instrument when illegal messages are received.")]
        private void OnRequestReceived(IAsyncResult result) {
            var webServiceChannel = ((WebServiceTwoWayChannel)result.AsyncState);
            var replyChannel = webServiceChannel.ReplyChannel;
            RequestContext ctx = null;
            try {
                // A false result, or a null context, means the client sent nothing more. The code
                // then skips the re-arm and goes straight to CloseChannel.
                if (replyChannel.EndTryReceiveRequest(result, out ctx) && ctx != null) {
                    try {
                        // The reply is disposed right after HandleRequest returns, because the
                        // reply has already gone out to the client by then.
                        using (IDisposable messageBuffer = Dispatcher.HandleRequest(webServiceChannel, ctx).RepliedMessage) {
                        }
                    } catch (Exception ex) {
                        Log.Error("#> ERROR while handling WebService request on IoStream port " + PortName, ex);
                        // A failed request does not close the channel. The error is stored and the
                        // next receive still begins.
                        webServiceChannel.LatestExceptionInFramework = ex;
                    }
                    // Only one receive is pending per channel, so requests on a channel are
                    // handled one at a time.
                    if (replyChannel.State == System.ServiceModel.CommunicationState.Opened) {
                        replyChannel.BeginTryReceiveRequest(TimeSpan.MaxValue, OnRequestReceived, webServiceChannel);
                        // Returning here keeps the channel open. Every other path ends in
                        // CloseChannel.
                        return;
                    }
                }
            } catch (Exception ex) {
                var socketEx = ex as SocketException;
                // A SocketException with error code 10053 is not logged when a channel-closed
                // handler is registered. All other exceptions are logged.
                if (socketEx == null || socketEx.ErrorCode != 10053 || !IsChannelClosedHandlerRegistered) {
                    Log.Error("#> ERROR while waiting for WebService request on IoStream port " + PortName, ex);
                }
                webServiceChannel.LatestExceptionInFramework = ex;
            }
            CloseChannel(webServiceChannel, replyChannel, ctx);
        }

        /// <summary>
        /// Decorates a ReplyChannel to work under the tcp/COM binding and provide additional information used
        /// for debugging and tracking.
        /// </summary>
        private class WebServiceTwoWayChannel : WebServiceChannel {
            public readonly IReplyChannel ReplyChannel;

            public WebServiceTwoWayChannel(string channelName, WebServiceTwoWayPortListener portListener, 
                    Action<System.ServiceModel.Channels.Message> callback, IReplyChannel replyChannel) 
                : base(channelName, portListener.SoapMessageVersion, callback, portListener.IsTransportEncrypted) {
                ReplyChannel = replyChannel;
            }

            /// <summary>
            /// Returns false, so channels from this listener are never closed because a client
            /// timed out.
            /// </summary>
            public override bool CloseChannelAfterClientTimeout() {
                return false;
            }
        }
    }
}
