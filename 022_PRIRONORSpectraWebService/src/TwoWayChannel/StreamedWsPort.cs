using System;
using System.ServiceModel.Channels;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// A port that receives its frames as chunks of bytes (socket or serial line).
    /// </summary>
    public abstract class StreamedWsPort : WsPort
    {
        protected StreamedWsPort(MessageEncoder messageEncoder) : base(messageEncoder)
        {
        }

        /// <summary>
        /// Feeds received bytes to the parser. A broken frame is dropped; when a start byte broke
        /// it, that byte begins the next frame.
        /// </summary>
        protected void ReceiveData(byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                if (!HandleMessageData(buffer, count, ref offset))
                {
                    Reset();
                    if (buffer[offset] != WsParser.MtWsStart)
                    {
                        offset++;
                    }
                }
            }
        }
    }
}
