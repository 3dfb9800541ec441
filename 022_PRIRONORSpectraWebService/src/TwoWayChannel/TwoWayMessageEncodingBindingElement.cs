using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// SOAP text encoding (UTF-8) for the two-way ports. The frame writer needs the envelope written
    /// into a pooled buffer behind room for the frame header; Mono's text encoder cannot write at
    /// an offset, so this encoder writes the envelope to a stream with the text encoder and copies
    /// it there. Reading is left to the text encoder.
    /// </summary>
    public class TwoWayMessageEncodingBindingElement : MessageEncodingBindingElement
    {
        private readonly TextMessageEncodingBindingElement _text =
            new TextMessageEncodingBindingElement(TwoWayBinding.TwoWayMessageVersion, Encoding.UTF8);

        public override MessageVersion MessageVersion
        {
            get { return _text.MessageVersion; }
            set { _text.MessageVersion = value; }
        }

        public override BindingElement Clone()
        {
            return new TwoWayMessageEncodingBindingElement { MessageVersion = MessageVersion };
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            return new EncoderFactory(_text.CreateMessageEncoderFactory());
        }

        /// <summary>
        /// The transport finds the encoder among the binding parameters.
        /// </summary>
        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelListener<TChannel>();
        }

        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelFactory<TChannel>();
        }

        private class EncoderFactory : MessageEncoderFactory
        {
            private readonly MessageEncoder _encoder;

            public EncoderFactory(MessageEncoderFactory textEncoderFactory)
            {
                _encoder = new Encoder(textEncoderFactory.Encoder);
            }

            public override MessageEncoder Encoder
            {
                get { return _encoder; }
            }

            public override MessageVersion MessageVersion
            {
                get { return _encoder.MessageVersion; }
            }
        }

        private class Encoder : MessageEncoder
        {
            private readonly MessageEncoder _text;

            public Encoder(MessageEncoder textEncoder)
            {
                _text = textEncoder;
            }

            public override string ContentType
            {
                get { return _text.ContentType; }
            }

            public override string MediaType
            {
                get { return _text.MediaType; }
            }

            public override MessageVersion MessageVersion
            {
                get { return _text.MessageVersion; }
            }

            public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
            {
                return _text.ReadMessage(buffer, bufferManager, contentType);
            }

            public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
            {
                return _text.ReadMessage(stream, maxSizeOfHeaders, contentType);
            }

            public override void WriteMessage(Message message, Stream stream)
            {
                _text.WriteMessage(message, stream);
            }

            public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
            {
                using (var stream = new MemoryStream())
                {
                    _text.WriteMessage(message, stream);
                    int size = checked((int)stream.Length);
                    if (size > maxMessageSize)
                    {
                        throw new QuotaExceededException("The message of " + size + " bytes exceeds " + maxMessageSize + " bytes.");
                    }

                    byte[] buffer = bufferManager.TakeBuffer(messageOffset + size);
                    Buffer.BlockCopy(stream.GetBuffer(), 0, buffer, messageOffset, size);
                    return new ArraySegment<byte>(buffer, messageOffset, size);
                }
            }
        }
    }
}
