/*
 * Defines the "tcp" transport binding elements. They mirror the COM ones, but the factory is a
 * TcpRequestChannelFactory and the listeners are ServerTcpChannelListener and
 * ClientTcpChannelListener. The abstract base builds the request-side factory, and the server and
 * client subclasses build the listener for incoming requests. The client element stores a
 * fault-reply handler and passes it to every listener it builds. Clones made through the private
 * copy constructors keep both that handler and MaxReplyChannels.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel.Channels;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public abstract class TcpTransportBindingElement : TwoWayTransportBindingElement
    {
        protected TcpTransportBindingElement()
        {
            // Sets the reply-channel limit again after the base constructor has already set it to
            // 1. Copies made by the copy constructor keep the value of the source instead.
            MaxReplyChannels = 1;
        }

        protected TcpTransportBindingElement(TcpTransportBindingElement other) : base(other)
        {
        }

        /// <summary>
        /// Replaces the base element's "com" scheme with "tcp" for every TCP element.
        /// </summary>
        public override string Scheme
        {
            get
            {
                return @"tcp";
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Any shape other than IRequestChannel throws ArgumentException with the type name
            // instead of yielding a factory.
            if (!CanBuildChannelFactory<TChannel>(context))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unsupported channel type: {0}.", typeof(TChannel).Name));
            }

            // The cast holds because only IRequestChannel passes the check above.
            return (IChannelFactory<TChannel>)new TcpRequestChannelFactory(context);
        }
    }

    public class ServerTcpTransportBindingElement : TcpTransportBindingElement
    {
        public ServerTcpTransportBindingElement()
        {
            // Sets the limit a third time, after both base constructors have already made it 1.
            MaxReplyChannels = 1;
        }

        private ServerTcpTransportBindingElement(ServerTcpTransportBindingElement other)
            : base(other)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Only the reply channel type accepted by TwoWayTransportBindingElement passes, and
            // any other shape throws.
            if (!CanBuildChannelListener<TChannel>(context))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unsupported channel type: {0}.", typeof(TChannel).Name));
            }

            // The server listener is built without a fault handler.
            return (IChannelListener<TChannel>)new ServerTcpChannelListener(context);
        }

        public override BindingElement Clone()
        {
            // The private copy constructor carries MaxReplyChannels through the base copy.
            return new ServerTcpTransportBindingElement(this);
        }
    }

    public class ClientTcpTransportBindingElement : TcpTransportBindingElement
    {
        private readonly Action<Message> _faultReplyHandler;

        public ClientTcpTransportBindingElement(Action<Message> faultReplyHandler)
        {
            // The handler is stored as given, null included, with no check here.
            _faultReplyHandler = faultReplyHandler;
            MaxReplyChannels = 1;
        }

        private ClientTcpTransportBindingElement(ClientTcpTransportBindingElement other)
            : base(other)
        {
            // The clone shares the same delegate instance as the original.
            _faultReplyHandler = other._faultReplyHandler;
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (!CanBuildChannelListener<TChannel>(context))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unsupported channel type: {0}.", typeof(TChannel).Name));
            }

            // Every listener built from this element receives the same stored handler.
            return (IChannelListener<TChannel>)new ClientTcpChannelListener(context, _faultReplyHandler);
        }

        public override BindingElement Clone()
        {
            // Cloning keeps the handler, so copies of the binding keep their fault routing.
            return new ClientTcpTransportBindingElement(this);
        }
    }
}
