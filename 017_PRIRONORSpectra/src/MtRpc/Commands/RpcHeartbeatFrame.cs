/*
 * Heartbeat request and reply frames with no payload, so each buffer is one byte holding the frame
 * type. The constructor is private, so only the two internal factories create them.
 */
namespace PRIRONOR.Spectra.MtRpc.Commands
{
    public sealed class RpcHeartbeatFrame : RpcFrame
    {
        internal static RpcHeartbeatFrame CreateRequest()
        {
            return new RpcHeartbeatFrame(RpcFrameType.HeartbeatRequest);
        }

        internal static RpcHeartbeatFrame CreateReply()
        {
            return new RpcHeartbeatFrame(RpcFrameType.HeartbeatReply);
        }

	    private RpcHeartbeatFrame(RpcFrameType frameType)
            : base(frameType, 0)
        {
        }
    }
}
