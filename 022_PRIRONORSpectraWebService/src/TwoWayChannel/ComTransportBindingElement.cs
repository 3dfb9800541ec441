/*
 * Defines the "com" transport binding elements. The abstract base builds a
 * ComRequestChannelFactory for outgoing IRequestChannel use, and the server and client subclasses
 * each build their own listener for incoming requests. The channel-shape checks come from
 * TwoWayTransportBindingElement, so a factory is built only for IRequestChannel and a listener
 * only for the reply channel type that class accepts. The client element also holds a fault-reply
 * handler and hands it to every listener it builds. Its copy constructor keeps that handler, so a
 * clone behaves the same.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel.Channels;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public abstract class ComTransportBindingElement : TwoWayTransportBindingElement
    {
        protected ComTransportBindingElement()
        {
            // Sets the reply-channel limit again after the base constructor has already set it to
            // 1. The copy constructor does not set it and keeps the value copied by the base.
            MaxReplyChannels = 1;
        }

        protected ComTransportBindingElement(ComTransportBindingElement other) : base(other)
        {
        }

        /// <summary>
        /// Gives the same value as the base element, so COM endpoints use the "com" scheme.
        /// </summary>
        public override string Scheme
        {
            get
            {
                return @"com";
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Any channel shape other than IRequestChannel fails here with an ArgumentException
            // naming the type, instead of returning null.
            if (!CanBuildChannelFactory<TChannel>(context))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unsupported channel type: {0}.", typeof(TChannel).Name));
            }

            // The cast holds because the check above lets only IRequestChannel through as
            // TChannel.
            return (IChannelFactory<TChannel>)new ComRequestChannelFactory(context);
        }
    }

    public class ServerComTransportBindingElement : ComTransportBindingElement
    {
        public ServerComTransportBindingElement()
        {
        }

        private ServerComTransportBindingElement(ServerComTransportBindingElement other) : base(other)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Only the reply channel type accepted by CanBuildChannelListener gets past this
            // check.
            if (!CanBuildChannelListener<TChannel>(context))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unsupported channel type: {0}.", typeof(TChannel).Name));
            }

            return (IChannelListener<TChannel>)new ServerComChannelListener(context);
        }

        public override BindingElement Clone()
        {
            // Cloning goes through the private copy constructor, so MaxReplyChannels is carried
            // over by the base copy.
            return new ServerComTransportBindingElement(this);
        }
    }

    public class ClientComTransportBindingElement : ComTransportBindingElement
    {
        private readonly Action<Message> _faultReplyHandler;

        public ClientComTransportBindingElement(Action<Message> faultReplyHandler)
        {
            // A null handler throws here, so every client COM listener receives a non-null
            // handler.
            _faultReplyHandler = faultReplyHandler.ThrowIfNull(@"faultReplyHandler");
        }

        private ClientComTransportBindingElement(ClientComTransportBindingElement other) : base(other)
        {
            // The clone and the original share and call the same delegate.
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

            // The fault handler goes into the listener here, whereas ServerComChannelListener is
            // built without one.
            return (IChannelListener<TChannel>)new ClientComChannelListener(context, _faultReplyHandler);
        }

        public override BindingElement Clone()
        {
            return new ClientComTransportBindingElement(this);
        }
    }
}
