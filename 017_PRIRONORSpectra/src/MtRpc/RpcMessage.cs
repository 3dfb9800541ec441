using System;
using System.Globalization;
using System.IO;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// A routable package frame carrying one rpc request or reply.
    /// Layout: [0] frame type, [1] target node, [2] source node, [3..4] interface id (little
    /// endian), [5] interface version, [6] procedure index, [7] sequence number, [8] message type,
    /// then the serialized arguments and a CRC16 over all bytes before it (little endian).
    /// The mtu is the size of the whole frame, so a message without arguments needs 11 bytes.
    /// </summary>
    public class RpcMessage : RpcFrame, IRpcMessage
    {
        internal const int HeaderLength = 9;
        internal const int CrcLength = 2;

        private static readonly Crc16Calculator Crc = new Crc16Calculator();

        private readonly MemoryStream _arguments;
        private int _length;

        /// <summary>
        /// Creates an outbound message of the given type whose frame holds at most
        /// <paramref name="mtu"/> bytes.
        /// </summary>
        public RpcMessage(RpcMessageType type, int mtu)
            : base(RpcFrameType.RoutablePackage, mtu - 1)
        {
            if (mtu < HeaderLength + CrcLength)
            {
                throw new ArgumentOutOfRangeException("mtu", mtu, "the mtu is smaller than an empty message");
            }
            MessageType = type;
            _arguments = new MemoryStream(Buffer, HeaderLength, mtu - HeaderLength - CrcLength, true);
            _length = HeaderLength + CrcLength;
        }

        /// <summary>
        /// Creates a message whose arguments are written by <paramref name="writeArguments"/>;
        /// the arguments are rewound, so the message can also be handed on without a frame.
        /// </summary>
        public RpcMessage(RpcMessageType type, Action<SerializerWriter> writeArguments)
            : this(type, CreateArguments(writeArguments))
        {
        }

        private RpcMessage(RpcMessageType type, byte[] arguments)
            : this(type, HeaderLength + arguments.Length + CrcLength)
        {
            _arguments.Write(arguments, 0, arguments.Length);
            _length = HeaderLength + arguments.Length + CrcLength;
            _arguments.Position = 0;
        }

        /// <summary>
        /// Wraps a received frame; the arguments are read from position 0.
        /// </summary>
        public RpcMessage(byte[] frame)
            : base(frame)
        {
            if (frame.Length < HeaderLength + CrcLength)
            {
                throw new ArgumentException("frame too short for an rpc message", "frame");
            }
            _arguments = new MemoryStream(frame, HeaderLength, frame.Length - HeaderLength - CrcLength, false);
            _length = frame.Length;
            TargetNodeId = frame[1];
            SourceNodeId = frame[2];
            InterfaceId = BitConverter.ToInt16(frame, 3);
            InterfaceVersion = frame[5];
            ProcedureIndex = frame[6];
            SequenceNumber = frame[7];
            MessageType = (RpcMessageType)frame[8];
        }

        public short InterfaceId { get; set; }

        public byte InterfaceVersion { get; set; }

        public byte ProcedureIndex { get; set; }

        public Stream Arguments
        {
            get { return _arguments; }
        }

        public byte SourceNodeId { get; set; }

        public byte TargetNodeId { get; set; }

        public byte SequenceNumber { get; set; }

        public RpcMessageType MessageType { get; private set; }

        /// <summary>
        /// Whether the CRC at the end of the frame matches its content.
        /// </summary>
        public bool CrcValid
        {
            get
            {
                var buffer = Buffer;
                var crcOffset = _length - CrcLength;
                return Crc.ComputeChecksum(buffer, 0, crcOffset) == BitConverter.ToUInt16(buffer, crcOffset);
            }
        }

        internal override int Length
        {
            get { return _length; }
        }

        /// <summary>
        /// Writes the header fields and the CRC into the frame; the frame ends after the
        /// arguments written so far (or already counted).
        /// </summary>
        internal void UpdateFrameBuffer()
        {
            var argumentLength = Math.Max((int)_arguments.Position, _length - HeaderLength - CrcLength);
            var buffer = Buffer;
            buffer[1] = TargetNodeId;
            buffer[2] = SourceNodeId;
            buffer[3] = (byte)InterfaceId;
            buffer[4] = (byte)(InterfaceId >> 8);
            buffer[5] = InterfaceVersion;
            buffer[6] = ProcedureIndex;
            buffer[7] = SequenceNumber;
            buffer[8] = (byte)MessageType;

            var crcOffset = HeaderLength + argumentLength;
            var crc = Crc.ComputeChecksum(buffer, 0, crcOffset);
            buffer[crcOffset] = (byte)crc;
            buffer[crcOffset + 1] = (byte)(crc >> 8);
            _length = crcOffset + CrcLength;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                                 "{0} {1}->{2} if=0x{3:X3}.{4} proc={5} seq={6} len={7}",
                                 MessageType, SourceNodeId, TargetNodeId, InterfaceId, InterfaceVersion, ProcedureIndex, SequenceNumber, Length);
        }

        private static byte[] CreateArguments(Action<SerializerWriter> writeArguments)
        {
            using (var stream = new MemoryStream())
            {
                writeArguments(new SerializerWriter(stream));
                return stream.ToArray();
            }
        }
    }
}
