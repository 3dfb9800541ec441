// Stand-in: the serial/CAN link between the terminal and a device node. Each end is an IRpcChannel
// for one dispatcher; a frame sent on one end gets that end's node id as source, is copied byte by
// byte as the wire would carry it, and is received by the other end. A cut link drops every frame,
// as a device that does not answer.
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace DeviceNodes
{
    public sealed class RpcLink
    {
        private static readonly Crc16Calculator Crc = new Crc16Calculator();

        public RpcLink(byte hostNodeId, byte deviceNodeId)
        {
            var host = new End(this, hostNodeId);
            var device = new End(this, deviceNodeId);
            host.Peer = device;
            device.Peer = host;
            Host = host;
            Device = device;
            Connected = true;
        }

        public IRpcChannel Host { get; private set; }

        public IRpcChannel Device { get; private set; }

        /// <summary>False cuts the link: frames sent on either end are lost.</summary>
        public bool Connected { get; set; }

        private static RpcMessage Transmit(IRpcMessage message, byte sourceNodeId)
        {
            var arguments = message.Arguments;
            var length = (int)arguments.Position;
            var frame = new byte[9 + length + 2];
            frame[1] = message.TargetNodeId;
            frame[2] = sourceNodeId;
            frame[3] = (byte)message.InterfaceId;
            frame[4] = (byte)(message.InterfaceId >> 8);
            frame[5] = message.InterfaceVersion;
            frame[6] = message.ProcedureIndex;
            frame[7] = message.SequenceNumber;
            frame[8] = (byte)message.MessageType;
            arguments.Position = 0;
            arguments.Read(frame, 9, length);
            arguments.Position = length;
            var crc = Crc.ComputeChecksum(frame, 0, 9 + length);
            frame[9 + length] = (byte)crc;
            frame[10 + length] = (byte)(crc >> 8);
            return new RpcMessage(frame);
        }

        private sealed class End : IRpcChannel
        {
            private readonly RpcLink _link;
            private readonly byte _nodeId;

            public End(RpcLink link, byte nodeId)
            {
                _link = link;
                _nodeId = nodeId;
            }

            public event MessageReceivedEventHandler MessageReceived;

            public event EventHandler<RpcChannelStateChangedEventArgs> StateChanged;

            public End Peer { get; set; }

            public IRpcPort Port
            {
                get { return null; }
            }

            public IRpcChannel InnerChannel
            {
                get { return null; }
            }

            public RpcChannelState State
            {
                get { return _link.Connected ? RpcChannelState.Open : RpcChannelState.Closed; }
            }

            public bool HeartbeatActive { get; set; }

            public void SendMessage(IRpcMessage message)
            {
                if (!_link.Connected)
                {
                    return;
                }

                var received = Transmit(message, _nodeId);
                var handler = Peer.MessageReceived;
                if (handler != null)
                {
                    handler(received);
                }
            }
        }
    }
}
