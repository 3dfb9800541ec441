using System.ServiceModel.Channels;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// One framed instrument port message: its type, the talk id that pairs a response with its
    /// request, and the SOAP envelope.
    /// </summary>
    public class WsMessage
    {
        public WsMessage(MessageType messageType, string talkId, Message message)
        {
            MessageType = messageType;
            TalkId = talkId;
            Message = message;
        }

        public MessageType MessageType { get; private set; }

        public string TalkId { get; private set; }

        public Message Message { get; private set; }
    }
}
