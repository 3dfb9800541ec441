using System.ServiceModel.Channels;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// Binding of the two-way instrument ports: SOAP 1.1 text envelopes over the given
    /// two-way transport.
    /// </summary>
    public abstract class TwoWayBinding : Binding
    {
        public static readonly MessageVersion TwoWayMessageVersion = MessageVersion.Soap11;

        private readonly TwoWayTransportBindingElement _transport;

        protected TwoWayBinding(TwoWayTransportBindingElement transport)
        {
            _transport = transport;
        }

        public override string Scheme
        {
            get { return _transport.Scheme; }
        }

        public override BindingElementCollection CreateBindingElements()
        {
            return new BindingElementCollection
            {
                new TwoWayMessageEncodingBindingElement(),
                _transport.Clone()
            };
        }
    }

    /// <summary>
    /// Server side of a TCP two-way port.
    /// </summary>
    public class ServerTcpTwoWayBinding : TwoWayBinding
    {
        public ServerTcpTwoWayBinding() : base(new ServerTcpTransportBindingElement())
        {
        }
    }

    /// <summary>
    /// Server side of a COM two-way port.
    /// </summary>
    public class ServerComTwoWayBinding : TwoWayBinding
    {
        public ServerComTwoWayBinding() : base(new ServerComTransportBindingElement())
        {
        }
    }
}
