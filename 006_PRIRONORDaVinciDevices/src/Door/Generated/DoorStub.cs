namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System.CodeDom.Compiler;
    using System.IO;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;


    /// <summary>
    /// Stub for Door.
    /// </summary>
#pragma warning disable 1591
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DoorStub : StubBase<IDoorServer>, IDoorStub
    {
        public const int DoorMtu = 27;
        public const short DoorInterfaceId = 13;
        public const byte DoorInterfaceVersion = 0;
        private const byte MoveRadialDoorProcedureIndex = 0;
        private const byte MoveLinearDoorsProcedureIndex = 1;
        private const byte GetCurrentStatusProcedureIndex = 2;
        private const byte GetCurrentOpeningWidthProcedureIndex = 3;
        private const byte SetPushPullOpeningWidthProcedureIndex = 4;
        private const byte EnablePushPullProcedureIndex = 5;
        private const byte GetModelProcedureIndex = 6;

        /// <summary>
        /// Instantiates a new instance of <see cref="DoorStub"/>.
        /// </summary>
        /// <param name="target">Object that implements the corresponding RPC service interface.</param>
        public DoorStub(IDoorServer target)
            : base(DoorInterfaceId, DoorInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="DoorStub"/>.
        /// </summary>
        /// <param name="target">Object that implements the corresponding RPC service interface.</param>
        /// <param name="dispatcher">Rpc dispatcher to use for handling RPC requests.</param>
        public DoorStub(IDoorServer target, IRpcDispatcher dispatcher)
            : base(DoorInterfaceId, DoorInterfaceVersion, target, dispatcher)
        {
        }

        /// <summary>
        /// Constructor to be used by specialized classes.
        /// </summary>
        public DoorStub()
                : base(DoorInterfaceId, DoorInterfaceVersion)
        {
        }

        /// <summary>
        /// Gets all defined request handlers.
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<IDoorServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new RequestHandlerDefinition<IDoorServer>(
                        MoveRadialDoorProcedureIndex,
                        true,
                        14,
                        MoveRadialDoor),
                    new RequestHandlerDefinition<IDoorServer>(
                        MoveLinearDoorsProcedureIndex,
                        true,
                        DoorMtu,
                        MoveLinearDoors),
                    new RequestHandlerDefinition<IDoorServer>(
                        GetCurrentStatusProcedureIndex,
                        true,
                        14,
                        GetCurrentStatus),
                    new RequestHandlerDefinition<IDoorServer>(
                        GetCurrentOpeningWidthProcedureIndex,
                        true,
                        14,
                        GetCurrentOpeningWidth),
                    new RequestHandlerDefinition<IDoorServer>(
                        SetPushPullOpeningWidthProcedureIndex,
                        true,
                        16,
                        SetPushPullOpeningWidth),
                    new RequestHandlerDefinition<IDoorServer>(
                        EnablePushPullProcedureIndex,
                        true,
                        16,
                        EnablePushPull),
                    new RequestHandlerDefinition<IDoorServer>(
                        GetModelProcedureIndex,
                        true,
                        14,
                        GetModel),
                };
            }
        }

        private void MoveRadialDoor(IDoorServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var inputReader = new SerializerReader(arguments);
            var command = inputReader.ReadEnum<Command>();
            target.MoveRadialDoor(command);
        }

        private void MoveLinearDoors(IDoorServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var inputReader = new SerializerReader(arguments);
            var doorIds = inputReader.ReadArrayUInt16();
            var turn = inputReader.ReadArrayUInt8();
            target.MoveLinearDoors(doorIds, turn);
        }

        private void GetCurrentStatus(IDoorServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var inputReader = new SerializerReader(arguments);
            var identifier = inputReader.ReadEnum<Identifier>();
            var result = target.GetCurrentStatus(identifier);
            var outputWriter = new SerializerWriter(response);
            outputWriter.Write(result);
        }

        private void GetCurrentOpeningWidth(IDoorServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var inputReader = new SerializerReader(arguments);
            var identifier = inputReader.ReadEnum<Identifier>();
            var result = target.GetCurrentOpeningWidth(identifier);
            var outputWriter = new SerializerWriter(response);
            outputWriter.Write(result);
        }

        private void SetPushPullOpeningWidth(IDoorServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var inputReader = new SerializerReader(arguments);
            var identifier = inputReader.ReadEnum<Identifier>();
            var width = inputReader.ReadUInt8();
            target.SetPushPullOpeningWidth(identifier, width);
        }

        private void EnablePushPull(IDoorServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var inputReader = new SerializerReader(arguments);
            var identifier = inputReader.ReadEnum<Identifier>();
            var enable = inputReader.ReadBool();
            target.EnablePushPull(identifier, enable);
        }

        private void GetModel(IDoorServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var result = target.GetModel();
            var outputWriter = new SerializerWriter(response);
            outputWriter.Write(result);
        }
    }
#pragma warning restore 1591
}
