/*
 * Builds the request channels for both two-way transports. The abstract factory accepts at most
 * one message encoding element from the binding parameters and exposes its encoder factory. The
 * TCP subclass opens a TwoWayRequestChannel over TcpWsPort.Get with the full address Uri, and the
 * COM subclass uses SerialWsSicsPort.Get with only the Uri host. Opening is synchronous and does
 * nothing, and asynchronous opening throws.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public abstract class TwoWayRequestChannelFactory : ChannelFactoryBase<IRequestChannel>
    {
        private readonly MessageEncoderFactory _encoderFactory;

        protected TwoWayRequestChannelFactory(BindingContext context) : base(context.Binding)
        {
            Collection<MessageEncodingBindingElement> mebs = context.BindingParameters.FindAll<MessageEncodingBindingElement>();
            // Two or more encoding elements make the choice ambiguous, so construction fails.
            if (mebs.Count > 1)
            {
                throw new InvalidOperationException("More than one MessageEncodingBindingElement was found in the BindingParameters of the BindingContext.");
            }

            // With no encoding element, EncoderFactory stays null.
            if (mebs.Count == 1)
            {
                _encoderFactory = mebs[0].CreateMessageEncoderFactory();
            }
        }

        protected MessageEncoderFactory EncoderFactory
        {
            get
            {
                return _encoderFactory;
            }
        }

        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
        {
            // BeginOpen and EndOpen throw, so the factory has to be opened with the synchronous
            // Open.
            throw new NotSupportedException();
        }

        protected override void OnEndOpen(IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        protected override void OnOpen(TimeSpan timeout)
        {
        }
    }
    public class TcpRequestChannelFactory : TwoWayRequestChannelFactory
    {
        public TcpRequestChannelFactory(BindingContext context) : base(context)
        {
        }

        protected override IRequestChannel OnCreateChannel(EndpointAddress address, Uri via)
        {
            // The via argument becomes the channel's Via, while the address picks the port.
            var channel = new TwoWayRequestChannel(TcpWsPort.Get(address.Uri), address, this, via);
            return channel;
        }
    }

    public class ComRequestChannelFactory : TwoWayRequestChannelFactory
    {
        public ComRequestChannelFactory(BindingContext context) : base(context)
        {
        }

        protected override IRequestChannel OnCreateChannel(EndpointAddress address, Uri via)
        {
            // Only the Host part of the address Uri selects the serial port here.
            var channel = new TwoWayRequestChannel(SerialWsSicsPort.Get(address.Uri.Host), address, this, via);
            return channel;
        }
    }
}
