#region usings

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PRIRONOR.Spectra.BaseFramework;
using Noemax.WCFX.Channels;

using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;

#endregion

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// A base class for a com based listener that is able to respond on requests
    /// </summary>
    public abstract class ComTwoWayChannelListener : TwoWayChannelListener
    {
        #region Private Memebrs

        /// <summary>
        /// Null for server listeners. When set, it is handed to the reply channel.
        /// </summary>
        private readonly Action<Message> _faultReplyHandler;
        private IWsPort _port;
        /// <summary>
        /// Set once the single reply channel has been handed out and never reset, so this listener
        /// serves at most one channel.
        /// </summary>
        private bool _hasChannel;
        /// <summary>
        /// Holds the accept that waits after the channel was given out. Close completes it so the
        /// waiting caller returns.
        /// </summary>
        private AsyncResult _acceptChannelResult;

        #endregion
        #region Protected Members

        /// <summary>
        /// Initializes a new instance of the <see cref="TwoWayChannel.ComTwoWayChannelListener" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="faultReplyHandler"></param>
        protected ComTwoWayChannelListener(BindingContext context, Action<Message> faultReplyHandler)
           : base(context)
        {
            _faultReplyHandler = faultReplyHandler;
        }

        /// <summary>
        /// Called when [open].
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        protected override void OnOpen(TimeSpan timeout)
        {
            // The com port name is the host part of the listen URI.
            var comPortName = Uri.Host;
            // The port must already exist. The listener only looks it up and never creates one.
            _port = SerialWsSicsPort.Get(comPortName);
            if (_port == null)
            {
                var message = StringHelper.Format("The SerialWsSicsPort for the com port {0} doesn't exist. You have to create a port with SerialWsSicsPort.Create()" , comPortName );
                throw new InvalidOperationException(message);
            }
        }
        /// <summary>
        /// Called when [close].
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        protected override void OnClose(TimeSpan timeout)
        {
            if(_acceptChannelResult != null)
            {
                // The field is cleared before completing, so code run by the completion sees no
                // pending accept.
                var acceptChannelResult = _acceptChannelResult;
                _acceptChannelResult = null;
                acceptChannelResult.Complete(async: false);
            }
        }

        /// <summary>
        /// Called when [begin accept channel].
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // The first accept completes at once, so OnEndAcceptChannel can build the channel
            // right away.
            if (!_hasChannel)
            {
                var completedResult = new AsyncResult(callback, state);
                completedResult.Complete(async: true);
                return completedResult;
            }

            // Later accepts stay pending until close, because only one channel is ever handed out.
            _acceptChannelResult = new AsyncResult(callback, state);
            return _acceptChannelResult;
        }

        /// <summary>
        /// Called when [end accept channel].
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        protected override IReplyChannel OnEndAcceptChannel(IAsyncResult result)
        {
            AsyncResult.End(result);
            // Returns no channel when the listener is not open, for example after close released a
            // pending accept, or when the one channel was already given out.
            if (State != CommunicationState.Opened || _hasChannel)
            {
                return null;
            }

            IReplyChannel channel;
            if (_faultReplyHandler != null)
                channel = new TwoWayReplyChannel(_port, new EndpointAddress(Uri), this, _faultReplyHandler);
            else
                channel = new TwoWayReplyChannel(_port, new EndpointAddress(Uri), this);
            // Set only after the channel was built, so if the constructor throws, the next accept
            // can still try again.
            _hasChannel = true;
            return channel;
        }
        #endregion
    }

    /// <summary>
    /// A server based listener that is used for the listening
    /// </summary>
    public class ServerComChannelListener : ComTwoWayChannelListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TwoWayChannel.ServerComChannelListener" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ServerComChannelListener(BindingContext context) : base(context, null)
        {
        }
    }

    /// <summary>
    /// A client based listener that is used for the listening
    /// </summary>
    public class ClientComChannelListener : ComTwoWayChannelListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TwoWayChannel.ClientComChannelListener" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="faultReplyHandler"></param>
        public ClientComChannelListener(BindingContext context, Action<Message> faultReplyHandler)
            : base(context, faultReplyHandler)
        {
        }
    }
}
