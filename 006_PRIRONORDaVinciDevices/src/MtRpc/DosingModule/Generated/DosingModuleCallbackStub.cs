using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections.Generic;
using System;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
    /// <summary>Server stub implementation for DosingModuleCallback</summary>
    [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
    public class DosingModuleCallbackStub : StubBase<IDosingModuleCallbackServer>, IDosingModuleCallbackStub
    {
        #region Fields

        /// <summary>
        /// Maximum Transmission Unit
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const int DosingModuleCallbackMtu = 24;

        /// <summary>
        /// Interface identifier
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const Int16 DosingModuleCallbackInterfaceId = 94;

        /// <summary>
        /// Interface version
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const Byte DosingModuleCallbackInterfaceVersion = 0;

        /// <summary> 
        /// Index of OnDosingFinished. 
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Byte OnDosingFinishedProcedureIndex = 0;

        /// <summary> 
        /// Index of OnDosingModuleStatusUpdate. 
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Byte OnDosingModuleStatusUpdateProcedureIndex = 1;

        /// <summary> 
        /// Index of OnCouplingResult. 
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Byte OnCouplingResultProcedureIndex = 2;

        /// <summary> 
        /// Index of OnPurgeStatusUpdate. 
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Byte OnPurgeStatusUpdateProcedureIndex = 3;

        /// <summary> 
        /// Index of OnMoveToAbsolutePositionResult. 
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Byte OnMoveToAbsolutePositionResultProcedureIndex = 4;

        #endregion

        /// <summary>
        /// Initializes a new DosingModuleCallbackStub
        /// </summary>
        /// <param name="target">Server thtat implements the procedures of this RPC interface.</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingModuleCallbackStub( IDosingModuleCallbackServer target ) : base( DosingModuleCallbackInterfaceId, DosingModuleCallbackInterfaceVersion, target ) { }

        /// <summary>
        /// Initializes a new DosingModuleCallbackStub with a custom Dispatcher.
        /// </summary>
        /// <param name="target">Server thtat implements the procedures of this RPC interface.</param>
        /// <param name="dispatcher">The Dispatcher used for communication</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingModuleCallbackStub( IDosingModuleCallbackServer target, IRpcDispatcher dispatcher ) : base( DosingModuleCallbackInterfaceId, DosingModuleCallbackInterfaceVersion, target, dispatcher ) { }

        /// <summary>
        /// Initializes a new DosingModuleCallbackStub
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingModuleCallbackStub() : base( DosingModuleCallbackInterfaceId, DosingModuleCallbackInterfaceVersion ) { }

        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public sealed override IEnumerable<RequestHandlerDefinition<IDosingModuleCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<IDosingModuleCallbackServer>[]
                {
                    new RequestHandlerDefinition<IDosingModuleCallbackServer>( OnDosingFinishedProcedureIndex, false, 14, OnDosingFinished ),
                    new RequestHandlerDefinition<IDosingModuleCallbackServer>( OnDosingModuleStatusUpdateProcedureIndex, false, 14, OnDosingModuleStatusUpdate ),
                    new RequestHandlerDefinition<IDosingModuleCallbackServer>( OnCouplingResultProcedureIndex, false, 14, OnCouplingResult ),
                    new RequestHandlerDefinition<IDosingModuleCallbackServer>( OnPurgeStatusUpdateProcedureIndex, false, 14, OnPurgeStatusUpdate ),
                    new RequestHandlerDefinition<IDosingModuleCallbackServer>( OnMoveToAbsolutePositionResultProcedureIndex, false, 24, OnMoveToAbsolutePositionResult )
                };
            }
        }

#region generated methods

        /// <summary>
        /// OnDosingFinished remote procedure wrapper.
        /// </summary>
        /// <param name="target">RPC interface server called as Receiver of the remote procedure call.</param>
        /// <param name="header">The request header received from the remote peer which is used to unmarshal the request.</param>
        /// <param name="arguments">The arguments of the request that will be unmarshalled.</param>
        /// <param name="response">The response stream as specified in the incoming header mode.</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void OnDosingFinished( IDosingModuleCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            SerializerReader reader = new SerializerReader( arguments );

			DosingResult dosingResult = reader.ReadEnum<DosingResult>();

            target.OnDosingFinished( dosingResult );
        }

        /// <summary>
        /// OnDosingModuleStatusUpdate remote procedure wrapper.
        /// </summary>
        /// <param name="target">RPC interface server called as Receiver of the remote procedure call.</param>
        /// <param name="header">The request header received from the remote peer which is used to unmarshal the request.</param>
        /// <param name="arguments">The arguments of the request that will be unmarshalled.</param>
        /// <param name="response">The response stream as specified in the incoming header mode.</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void OnDosingModuleStatusUpdate( IDosingModuleCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            SerializerReader reader = new SerializerReader( arguments );

			Status status = reader.ReadEnum<Status>();

            target.OnDosingModuleStatusUpdate( status );
        }

        /// <summary>
        /// OnCouplingResult remote procedure wrapper.
        /// </summary>
        /// <param name="target">RPC interface server called as Receiver of the remote procedure call.</param>
        /// <param name="header">The request header received from the remote peer which is used to unmarshal the request.</param>
        /// <param name="arguments">The arguments of the request that will be unmarshalled.</param>
        /// <param name="response">The response stream as specified in the incoming header mode.</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void OnCouplingResult( IDosingModuleCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            SerializerReader reader = new SerializerReader( arguments );

			CouplingResult result = reader.ReadEnum<CouplingResult>();

            target.OnCouplingResult( result );
        }

        /// <summary>
        /// OnPurgeStatusUpdate remote procedure wrapper.
        /// </summary>
        /// <param name="target">RPC interface server called as Receiver of the remote procedure call.</param>
        /// <param name="header">The request header received from the remote peer which is used to unmarshal the request.</param>
        /// <param name="arguments">The arguments of the request that will be unmarshalled.</param>
        /// <param name="response">The response stream as specified in the incoming header mode.</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void OnPurgeStatusUpdate( IDosingModuleCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            SerializerReader reader = new SerializerReader( arguments );

			PurgeStatus status = reader.ReadEnum<PurgeStatus>();

            target.OnPurgeStatusUpdate( status );
        }

        /// <summary>
        /// OnMoveToAbsolutePositionResult remote procedure wrapper.
        /// </summary>
        /// <param name="target">RPC interface server called as Receiver of the remote procedure call.</param>
        /// <param name="header">The request header received from the remote peer which is used to unmarshal the request.</param>
        /// <param name="arguments">The arguments of the request that will be unmarshalled.</param>
        /// <param name="response">The response stream as specified in the incoming header mode.</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void OnMoveToAbsolutePositionResult( IDosingModuleCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            SerializerReader reader = new SerializerReader( arguments );

			PositionControlIdentifier nodeIdentifier = reader.ReadEnum<PositionControlIdentifier>();
			Byte index = reader.ReadUInt8();
			MoveToAbsolutePositionStatus status = reader.ReadEnum<MoveToAbsolutePositionStatus>();
			Single position = reader.ReadFloat32();

            target.OnMoveToAbsolutePositionResult( nodeIdentifier, index, status, position );
        }
		#endregion
    }
}
