/*
 * Shared base for the COM and TCP transport binding elements. It holds MaxReplyChannels, gives
 * "com" as the default scheme, and decides which channel shapes may be built.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Channels;
using Noemax.WCFX.Channels;
using IReplyChannel = Noemax.WCFX.Channels.IReplyChannel;
using IRequestChannel = System.ServiceModel.Channels.IRequestChannel;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public abstract class TwoWayTransportBindingElement : TransportBindingElement
    {
        public int MaxReplyChannels { get; set; }

        protected TwoWayTransportBindingElement()
        {
            // Defaults to 1, and the copy constructor carries the value over.
            MaxReplyChannels = 1;
        }

        protected TwoWayTransportBindingElement(TwoWayTransportBindingElement other) : base(other)
        {
            MaxReplyChannels = other.MaxReplyChannels;
        }

        public override string Scheme
        {
            get
            {
                // The TCP elements override this value with "tcp".
                return @"com";
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public override bool CanBuildChannelFactory<TChannel>(BindingContext context)
        {
            // IRequestChannel here is the System.ServiceModel interface, as the alias above
            // selects.
            if (typeof (TChannel) == typeof (IRequestChannel))
            {
                return true;
            }
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            // IReplyChannel is aliased to the Noemax interface, so the System.ServiceModel
            // IReplyChannel is refused.
            return (typeof (TChannel) == typeof (IReplyChannel));
        }
    }
}
