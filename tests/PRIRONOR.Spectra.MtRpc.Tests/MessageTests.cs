using System;
using System.IO;
using PRIRONOR.Spectra.MtRpc.Serializer;
using Xunit;

namespace PRIRONOR.Spectra.MtRpc.Tests
{
    public class MessageTests
    {
        [Fact]
        public void FrameCarriesHeaderAndArgumentsAndRejectsCorruption()
        {
            var sent = new RpcMessage(RpcMessageType.TwoWayRequest, 44)
            {
                TargetNodeId = 7, SourceNodeId = 64, InterfaceId = 0x123, InterfaceVersion = 2, ProcedureIndex = 4, SequenceNumber = 9
            };
            new SerializerWriter(sent.Arguments).Write("echo", 30);
            sent.UpdateFrameBuffer();
            var frame = new byte[sent.Length];
            Array.Copy(sent.GetInternalBuffer(), frame, frame.Length);

            var received = new RpcMessage((byte[])frame.Clone());
            Assert.True(received.CrcValid);
            Assert.Equal(new object[] { RpcMessageType.TwoWayRequest, (byte)7, (byte)64, (short)0x123, (byte)2, (byte)4, (byte)9 },
                         new object[] { received.MessageType, received.TargetNodeId, received.SourceNodeId, received.InterfaceId, received.InterfaceVersion, received.ProcedureIndex, received.SequenceNumber });
            Assert.Equal("echo", new SerializerReader(received.Arguments).ReadString());

            frame[10] ^= 0x01;
            Assert.False(new RpcMessage(frame).CrcValid);
        }

        [Fact]
        public void ArgumentsBeyondTheMtuAreRejected()
        {
            var message = new RpcMessage(RpcMessageType.OneWayRequest, 14);
            var writer = new SerializerWriter(message.Arguments);
            writer.Write((short)1);

            Assert.Throws<InvalidOperationException>(() => writer.Write((short)2));
        }

        [Fact]
        public void SerializerRoundTripsArraysAndNullsAndChecksTypes()
        {
            var stream = new MemoryStream();
            var writer = new SerializerWriter(stream);
            writer.Write(new byte[] { 1, 2, 3 }, 16);
            writer.Write((ushort[])null, 16);
            writer.Write((string)null, 10);
            writer.Write(5);
            stream.Position = 0;

            var reader = new SerializerReader(stream);
            Assert.Equal(new byte[] { 1, 2, 3 }, reader.ReadArrayUInt8());
            Assert.Null(reader.ReadArrayUInt16());
            Assert.Null(reader.ReadString());
            Assert.Throws<SerializationException>(() => reader.ReadInt16());
        }
    }
}
