// Stand-in for the Noemax WCF-X library: its light HTTP/HTTPS transports. The listeners are
// built by System.ServiceModel's own HTTP transport and handed out as WCF-X reply channels.
namespace Noemax.WCFX.Channels
{
    using System.ServiceModel.Channels;

    public enum TransferModeX
    {
        Buffered,
    }

    public class LiteHttpTransportBindingElement : TransportBindingElement
    {
        public LiteHttpTransportBindingElement()
        {
        }

        protected LiteHttpTransportBindingElement(LiteHttpTransportBindingElement other) : base(other)
        {
            TransferMode = other.TransferMode;
        }

        public TransferModeX TransferMode { get; set; }

        public override string Scheme
        {
            get { return "http"; }
        }

        public override BindingElement Clone()
        {
            return new LiteHttpTransportBindingElement(this);
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            return typeof(TChannel) == typeof(IReplyChannel);
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            var inner = CreateTransport().BuildChannelListener<System.ServiceModel.Channels.IReplyChannel>(context);
            return (IChannelListener<TChannel>)(object)new ReplyChannelListener(inner);
        }

        protected virtual HttpTransportBindingElement CreateTransport()
        {
            return new HttpTransportBindingElement();
        }
    }

    public class LiteHttpsTransportBindingElement : LiteHttpTransportBindingElement
    {
        public LiteHttpsTransportBindingElement()
        {
        }

        private LiteHttpsTransportBindingElement(LiteHttpsTransportBindingElement other) : base(other)
        {
        }

        public override string Scheme
        {
            get { return "https"; }
        }

        public override BindingElement Clone()
        {
            return new LiteHttpsTransportBindingElement(this);
        }

        protected override HttpTransportBindingElement CreateTransport()
        {
            return new HttpsTransportBindingElement();
        }
    }
}
