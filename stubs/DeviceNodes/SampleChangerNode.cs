// Stand-in: the sample changer (hardware), serving the sample changer interface on its own
// dispatcher as its firmware does: a rotor with a fixed number of vial positions. Initialize and
// the moves answer at once and report their result to the terminal through the sample changer
// callback interface; a move to a position the rotor does not have is refused with the
// interface's invalid-parameter exception. It moves only when a call asks it to.
using System.Collections.Generic;
using System.IO;
using PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace DeviceNodes
{
    public sealed class SampleChangerNode : IServer
    {
        private readonly CallbackProxy _callback;
        private byte _position;
        private ushort _lightBarrierHomePosDistance;

        public SampleChangerNode(IRpcDispatcher dispatcher, byte terminalNodeId, int positionCount)
        {
            PositionCount = positionCount;
            Stub = new SampleChangerStub(this, dispatcher);
            _callback = new CallbackProxy(terminalNodeId, dispatcher);
        }

        public SampleChangerStub Stub { get; private set; }

        public int PositionCount { get; private set; }

        public int Position
        {
            get { return _position; }
        }

        public void Initialize()
        {
            _callback.Report(1, InitResult.Successful);
        }

        public void MoveToVialPosition(byte position)
        {
            if (position >= PositionCount)
            {
                throw new SampleChangerInvalidParamException();
            }

            _position = position;
            _callback.Report(0, MoveResult.Positioned);
        }

        public void MoveClockwise(byte numberOfPositions)
        {
            MoveToVialPosition((byte)((_position + PositionCount - numberOfPositions % PositionCount) % PositionCount));
        }

        public void MoveCounterclockwise(byte numberOfPositions)
        {
            MoveToVialPosition((byte)((_position + numberOfPositions) % PositionCount));
        }

        public void CancelAndStay()
        {
        }

        public void CancelAndPosition()
        {
        }

        public void SetLightBarrierHomePosDistance(ushort steps)
        {
            _lightBarrierHomePosDistance = steps;
        }

        public ushort GetLightBarrierHomePosDistance()
        {
            return _lightBarrierHomePosDistance;
        }

        public PositionAndStatus GetCurrentPosition()
        {
            return new PositionAndStatus { Position = _position, Status = VialPositionStatus.Positioned };
        }

        /// <summary>The device side of the sample changer interface (85): one handler per procedure.</summary>
        public sealed class SampleChangerStub : StubBase<SampleChangerNode>
        {
            public SampleChangerStub(SampleChangerNode target, IRpcDispatcher dispatcher)
                : base(SampleChangerProxy.SampleChangerInterfaceId, SampleChangerProxy.SampleChangerInterfaceVersion, target, dispatcher)
            {
            }

            public override IEnumerable<RequestHandlerDefinition<SampleChangerNode>> RequestHandlerDefinitions
            {
                get
                {
                    return new[]
                    {
                        new RequestHandlerDefinition<SampleChangerNode>(0, true, 11, Initialize),
                        new RequestHandlerDefinition<SampleChangerNode>(1, true, 11, MoveToVialPosition),
                        new RequestHandlerDefinition<SampleChangerNode>(2, true, 11, MoveClockwise),
                        new RequestHandlerDefinition<SampleChangerNode>(3, true, 11, MoveCounterclockwise),
                        new RequestHandlerDefinition<SampleChangerNode>(4, true, 11, CancelAndStay),
                        new RequestHandlerDefinition<SampleChangerNode>(5, true, 11, CancelAndPosition),
                        new RequestHandlerDefinition<SampleChangerNode>(6, true, 11, SetLightBarrierHomePosDistance),
                        new RequestHandlerDefinition<SampleChangerNode>(7, true, 13, GetLightBarrierHomePosDistance),
                        new RequestHandlerDefinition<SampleChangerNode>(8, true, 18, GetCurrentPosition),
                        new RequestHandlerDefinition<SampleChangerNode>(9, true, 13, GetStatus),
                    };
                }
            }

            private static void Initialize(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                node.Initialize();
            }

            private static void MoveToVialPosition(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                node.MoveToVialPosition(new SerializerReader(arguments).ReadUInt8());
            }

            private static void MoveClockwise(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                node.MoveClockwise(new SerializerReader(arguments).ReadUInt8());
            }

            private static void MoveCounterclockwise(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                node.MoveCounterclockwise(new SerializerReader(arguments).ReadUInt8());
            }

            private static void CancelAndStay(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                node.CancelAndStay();
            }

            private static void CancelAndPosition(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                node.CancelAndPosition();
            }

            private static void SetLightBarrierHomePosDistance(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                node.SetLightBarrierHomePosDistance(new SerializerReader(arguments).ReadUInt16());
            }

            private static void GetLightBarrierHomePosDistance(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                new SerializerWriter(response).Write(node.GetLightBarrierHomePosDistance());
            }

            private static void GetCurrentPosition(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                new SerializerWriter(response).Write(node.GetCurrentPosition());
            }

            private static void GetStatus(SampleChangerNode node, IRpcRequestHeader header, Stream arguments, Stream response)
            {
                new SerializerWriter(response).Write((System.Enum)node.GetStatus());
            }
        }

        public SampleChangerStatus GetStatus()
        {
            return SampleChangerStatus.Ok;
        }

        /// <summary>The device's calls to the terminal's sample changer callback interface (0x56).</summary>
        private sealed class CallbackProxy : ProxyBase
        {
            public CallbackProxy(byte terminalNodeId, IRpcDispatcher dispatcher)
                : base(terminalNodeId, 0x56, 0, dispatcher)
            {
            }

            public override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
            {
                get { return new ResponseHandlerDefinition[0]; }
            }

            public void Report(byte procedure, System.Enum result)
            {
                var message = CreateOneWayRequest(procedure, 14);
                new SerializerWriter(message.Arguments).Write(result);
                SendOneWayRequest(message);
            }
        }
    }
}
