using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
    /// <summary>
    /// C# client proxy implementation for DosingModuleCallback
    /// </summary>
    [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
    public class DosingModuleCallbackProxy : ProxyBase, IDosingModuleCallbackProxy
    {
        #region Fields

        /// <summary>
        /// Maximum Transmission Unit
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const int DosingModuleCallbackMtu = 24;

        /// <summary>
        /// Interface Id.
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short DosingModuleCallbackInterfaceId = 94;

        /// <summary>
        /// Version.
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const byte DosingModuleCallbackInterfaceVersion = 0;

        /// <summary>
        /// The procedure index of the OnDosingFinished procedure.
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Int32 OnDosingFinishedProcedureIndex = 0;

        /// <summary>
        /// The procedure index of the OnDosingModuleStatusUpdate procedure.
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Int32 OnDosingModuleStatusUpdateProcedureIndex = 1;

        /// <summary>
        /// The procedure index of the OnCouplingResult procedure.
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Int32 OnCouplingResultProcedureIndex = 2;

        /// <summary>
        /// The procedure index of the OnPurgeStatusUpdate procedure.
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Int32 OnPurgeStatusUpdateProcedureIndex = 3;

        /// <summary>
        /// The procedure index of the OnMoveToAbsolutePositionResult procedure.
        /// </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const Int32 OnMoveToAbsolutePositionResultProcedureIndex = 4;

        /// <summary> Flag that specifies whether the proxy has been disposed. </summary>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private Boolean _disposed;

        #endregion

        /// <summary>
        /// Initializes a new DosingModuleCallbackProxy
        /// </summary>
        /// <param name="targetNodeId">Address of the RPC server</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingModuleCallbackProxy( Byte targetNodeId ) : base( targetNodeId, DosingModuleCallbackInterfaceId, DosingModuleCallbackInterfaceVersion ) {}

        /// <summary>
        /// Initializes a new DosingModuleCallbackProxy with a custom Dispatcher.
        /// </summary>
        /// <param name="dispatcher">The dispatcher used for communication</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingModuleCallbackProxy( IRpcDispatcher dispatcher ) : this( 0, dispatcher ) { }

        /// <summary>
        /// Initializes a new DosingModuleCallbackProxy with a custom Dispatcher.
        /// </summary>
        /// <param name="targetNodeId">Address of the RPC server</param>
        /// <param name="dispatcher">The dispatcher used for communication</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingModuleCallbackProxy( Byte targetNodeId, IRpcDispatcher dispatcher ) : base( targetNodeId, DosingModuleCallbackInterfaceId, DosingModuleCallbackInterfaceVersion, dispatcher ) { }

        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[0];
            }
        }

#region generated methods

        /// <summary>
        /// Will be called when dosing is finished
        /// </summary>
        /// <param name="dosingResult">Result of the finished dosing process</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void OnDosingFinished( DosingResult dosingResult )
        {
            IRpcMessage request = CreateOneWayRequest( 0, 14 );
            SerializerWriter writer = new SerializerWriter( request.Arguments );

            writer.Write( dosingResult );

            SendOneWayRequest( request );
        }
      
        /// <summary>
        /// Callback for dosing module status updates
        /// </summary>
        /// <param name="status">New status of the dosing module</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void OnDosingModuleStatusUpdate( Status status )
        {
            IRpcMessage request = CreateOneWayRequest( 1, 14 );
            SerializerWriter writer = new SerializerWriter( request.Arguments );

            writer.Write( status );

            SendOneWayRequest( request );
        }
      
        /// <summary>
        /// Callback for coupling results
        /// </summary>
        /// <param name="result">Result of the coupling process</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void OnCouplingResult( CouplingResult result )
        {
            IRpcMessage request = CreateOneWayRequest( 2, 14 );
            SerializerWriter writer = new SerializerWriter( request.Arguments );

            writer.Write( result );

            SendOneWayRequest( request );
        }
      
        /// <summary>
        /// Callback for purge status updates
        /// </summary>
        /// <param name="status">Result of the purge process</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void OnPurgeStatusUpdate( PurgeStatus status )
        {
            IRpcMessage request = CreateOneWayRequest( 3, 14 );
            SerializerWriter writer = new SerializerWriter( request.Arguments );

            writer.Write( status );

            SendOneWayRequest( request );
        }
      
        /// <summary>
        /// Callback for move to absolute position commands
        /// </summary>
        /// <param name="nodeIdentifier">Identifies the position controlled entity which received the request</param>
        /// <param name="index">index to identify the dosage in a multi dosing catridge, throughout the whole dosing module from [0;3]</param>
        /// <param name="status">the current state of the requested operation</param>
        /// <param name="position">the new absolute Position in mm for FTC Motors RotationAngle | for P2VFCs Flowrate the new value are in ml</param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void OnMoveToAbsolutePositionResult( PositionControlIdentifier nodeIdentifier, Byte index, MoveToAbsolutePositionStatus status, Single position )
        {
            IRpcMessage request = CreateOneWayRequest( 4, DosingModuleCallbackMtu );
            SerializerWriter writer = new SerializerWriter( request.Arguments );


            writer.Write( nodeIdentifier );

            writer.Write( index );

            writer.Write( status );

            writer.Write( position );

            SendOneWayRequest( request );
        }
      #endregion
        /// <summary>
        /// Creates the exception specified by its Id.
        /// </summary>
        /// <param name="exceptionId">Exception identifier</param>
        /// <returns>The corresponding exception</returns>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private Exception CreateException( Int16 exceptionId )
        {
            return CreateFrameworkException( exceptionId );
        }

        /// <summary>
        /// Dispose method to actually clean the unmanaged and the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True if the method has been called directly or indirectly by a user's code;
        /// false if called by the runtime from inside the finalizer, and should not reference other objects.
        /// </param>
        [GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        protected override void Dispose( Boolean disposing )
        {
            if( !_disposed )
            {
                _disposed = true;
            }

            base.Dispose( disposing );
        }
    }
}
