/*
 * Node registration request and reply frames laid out as type, RPC version and node id in bytes 0
 * to 2. The factories build three-byte buffers, while the byte[] constructor wraps a received
 * frame as given.
 */
using System;

namespace PRIRONOR.Spectra.MtRpc.Commands
{
	public class RpcNodeHandlingFrame : RpcFrame
	{
		internal static RpcNodeHandlingFrame CreateRequest(byte rpcVersion, byte requestedNodeId)
		{
            return new RpcNodeHandlingFrame(RpcFrameType.RegisterNodeRequest, rpcVersion, requestedNodeId);
		}

        internal static RpcNodeHandlingFrame CreateResponse(byte rpcVersion, byte requestedNodeId)
        {
            return new RpcNodeHandlingFrame(RpcFrameType.RegisterNodeReply, rpcVersion, requestedNodeId);
        }

        public RpcNodeHandlingFrame(byte[] frame)
            : base(frame)
        {
        }

        private RpcNodeHandlingFrame(RpcFrameType frameType,  byte rpcVersion, byte nodeId)
			: base(frameType, 2)
		{
			RpcVersion = rpcVersion;
			NodeId = nodeId;
		}

		public byte RpcVersion
		{
			set { Buffer[1] = value; }
			get { return Buffer[1]; }
		}

		public byte NodeId
		{
			set { Buffer[2] = value; }
			get { return Buffer[2]; }
		}

        public bool IsValid
        {
            // The byte[] constructor does no length check; this reports whether the frame has
            // exactly the three bytes that RpcVersion and NodeId index.
            get { return Buffer.Length == 3; }
        }
	}
}
