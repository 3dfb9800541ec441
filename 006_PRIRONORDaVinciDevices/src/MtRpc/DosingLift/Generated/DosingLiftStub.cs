namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
    public class DosingLiftStub : StubBase<IDosingLiftServer>, IDosingLiftStub
    {
        public const int DosingLiftMtu = 16; 
        public const short DosingLiftInterfaceId = 91; 
        public const byte DosingLiftInterfaceVersion = 0;

        private const byte GoToPositionProcedureIndex = 0;
        private const byte GoToPositionWithReducedVelocityProcedureIndex = 1;
        private const byte GetCurrentPositionProcedureIndex = 2;
        private const byte GetMaximumPositionProcedureIndex = 3;
        private const byte DetectVialProcedureIndex = 4;
        private const byte GetVialDetectedPositionProcedureIndex = 5;
        private const byte MoveProcedureIndex = 6;
        private const byte CancelProcedureIndex = 7;
        private const byte GetCurrentStatusProcedureIndex = 8;
        public DosingLiftStub( IDosingLiftServer target )
            : base( DosingLiftInterfaceId, DosingLiftInterfaceVersion, target )
        {
        }

        public DosingLiftStub( IDosingLiftServer target, IRpcDispatcher dispatcher )
            : base( DosingLiftInterfaceId, DosingLiftInterfaceVersion, target, dispatcher )
        {
        }

        public DosingLiftStub()
            : base( DosingLiftInterfaceId, DosingLiftInterfaceVersion )
        {
        }

        public sealed override IEnumerable<RequestHandlerDefinition<IDosingLiftServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new RequestHandlerDefinition< IDosingLiftServer>( GoToPositionProcedureIndex, true, DosingLiftMtu, GoToPosition ),
                    new RequestHandlerDefinition< IDosingLiftServer>( GoToPositionWithReducedVelocityProcedureIndex, true, DosingLiftMtu, GoToPositionWithReducedVelocity ),
                    new RequestHandlerDefinition< IDosingLiftServer>( GetCurrentPositionProcedureIndex, true, DosingLiftMtu, GetCurrentPosition ),
                    new RequestHandlerDefinition< IDosingLiftServer>( GetMaximumPositionProcedureIndex, true, DosingLiftMtu, GetMaximumPosition ),
                    new RequestHandlerDefinition< IDosingLiftServer>( DetectVialProcedureIndex, true, 11, DetectVial ),
                    new RequestHandlerDefinition< IDosingLiftServer>( GetVialDetectedPositionProcedureIndex, true, DosingLiftMtu, GetVialDetectedPosition ),
                    new RequestHandlerDefinition< IDosingLiftServer>( MoveProcedureIndex, true, DosingLiftMtu, Move ),
                    new RequestHandlerDefinition< IDosingLiftServer>( CancelProcedureIndex, true, 11, Cancel ),
                    new RequestHandlerDefinition< IDosingLiftServer>( GetCurrentStatusProcedureIndex, true, 14, GetCurrentStatus )
                };
            }
        }
        private void GoToPosition( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 0
            SerializerReader reader = new SerializerReader( arguments );
            Single position =
                (
                    Single
                )
                reader.ReadFloat32();
            target.GoToPosition(  position );
        }

        private void GoToPositionWithReducedVelocity( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 1
            SerializerReader reader = new SerializerReader( arguments );
            Single position =
                (
                    Single
                )
                reader.ReadFloat32();
            target.GoToPositionWithReducedVelocity(  position );
        }

        private void GetCurrentPosition( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 2
            Single position;
            position = target.GetCurrentPosition();
            SerializerWriter responseWriter = new SerializerWriter( response );
            responseWriter.Write( position );
        }

        private void GetMaximumPosition( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 3
            Single position;
            position = target.GetMaximumPosition();
            SerializerWriter responseWriter = new SerializerWriter( response );
            responseWriter.Write( position );
        }

        private void DetectVial( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 4
            target.DetectVial();
        }

        private void GetVialDetectedPosition( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 5
            Single position;
            position = target.GetVialDetectedPosition();
            SerializerWriter responseWriter = new SerializerWriter( response );
            responseWriter.Write( position );
        }

        private void Move( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 6
            SerializerReader reader = new SerializerReader( arguments );
            Single displacement =
                (
                    Single
                )
                reader.ReadFloat32();
            target.Move(  displacement );
        }

        private void Cancel( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 7
            target.Cancel();
        }

        private void GetCurrentStatus( IDosingLiftServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            // Index 8
            Status currentStatus;
            currentStatus = target.GetCurrentStatus();
            SerializerWriter responseWriter = new SerializerWriter( response );
            responseWriter.Write( currentStatus );
        }
    }
}
