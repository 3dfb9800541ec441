namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    using ResultType = System.Object;

    public class WeighingStatusStreamProxy : ProxyBase, IWeighingStatusStreamProxy
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const int StartStreamProcedureIndex = 0;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const int StopStreamProcedureIndex = 1;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const int WeighingStatusStreamMtu = 13;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short WeighingStatusStreamInterfaceId = 97;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const byte WeighingStatusStreamInterfaceVersion = 0;

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ResultWaitHandle<ResultType> _startStreamWaitHandle;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ByteSequence _startStreamSequence = new ByteSequence( 0, 15 );
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ResultWaitHandle<ResultType> _stopStreamWaitHandle;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ByteSequence _stopStreamSequence = new ByteSequence( 0, 15 );

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private bool _disposed;

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingStatusStreamProxy( byte targetNodeId )
            : base( targetNodeId, WeighingStatusStreamInterfaceId, WeighingStatusStreamInterfaceVersion)
        {
            this._startStreamWaitHandle = new ResultWaitHandle<ResultType>( this._startStreamSequence.GetAndIncrement() );
            this._stopStreamWaitHandle = new ResultWaitHandle<ResultType>( this._stopStreamSequence.GetAndIncrement() );
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingStatusStreamProxy( IRpcDispatcher dispatcher )
            : this( 0x00, dispatcher )
        {
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingStatusStreamProxy( byte targetNodeId, IRpcDispatcher dispatcher )
            : base( targetNodeId, WeighingStatusStreamInterfaceId, WeighingStatusStreamInterfaceVersion, dispatcher)
        {
            this._startStreamWaitHandle = new ResultWaitHandle<ResultType>( this._startStreamSequence.GetAndIncrement() );
            this._stopStreamWaitHandle = new ResultWaitHandle<ResultType>( this._stopStreamSequence.GetAndIncrement() );
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new ResponseHandlerDefinition( StartStreamProcedureIndex, StartStreamResponseHandler ),
                    new ResponseHandlerDefinition( StopStreamProcedureIndex, StopStreamResponseHandler )
                };
            }
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void StartStream( byte updateRate )
        {
            StartStream( updateRate, null );
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void StartStream( byte updateRate, int? millisecondsTimeout )
        {
            // Request Data
            IRpcMessage message = CreateTwoWayRequest( StartStreamProcedureIndex, 13 );
            SerializerWriter writer = new SerializerWriter( message.Arguments );
            writer.Write( updateRate );

            // Send Request
            byte sequenceNumber;
            lock ( _startStreamSequence )
            {
                sequenceNumber = this._startStreamSequence.GetAndIncrement();
                this._startStreamWaitHandle.Reset( sequenceNumber );
                this.SendTwoWayRequest( sequenceNumber, message );

                // Evaluate Response
                SyncWait( this._startStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout );
            }
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void StartStreamResponseHandler( IRpcMessage message )
        {
            try
            {
                SerializerReader reader = new SerializerReader( message.Arguments );
                if ( message.MessageType == RpcMessageType.Exception )
                {
                    Int16 exceptionId = reader.ReadInt16();
                    this._startStreamWaitHandle.SetException( message.SequenceNumber, this.CreateException( exceptionId ) );
                    return;
                }

                this._startStreamWaitHandle.SetResult( message.SequenceNumber, null );
            }
            catch ( Exception e )
            {
                this._startStreamWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( e, message ) );
            }
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void StopStream()
        {
            StopStream( null );
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void StopStream( int? millisecondsTimeout )
        {
            // Request Data
            IRpcMessage message = CreateTwoWayRequest( StopStreamProcedureIndex, 11 );

            // Send Request
            byte sequenceNumber;
            lock ( _stopStreamSequence )
            {
                sequenceNumber = this._stopStreamSequence.GetAndIncrement();
                this._stopStreamWaitHandle.Reset( sequenceNumber );
                this.SendTwoWayRequest( sequenceNumber, message );

                // Evaluate Response
                SyncWait( this._stopStreamWaitHandle, millisecondsTimeout ?? DefaultTimeout );
            }
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void StopStreamResponseHandler( IRpcMessage message )
        {
            try
            {
                SerializerReader reader = new SerializerReader( message.Arguments );
                if ( message.MessageType == RpcMessageType.Exception )
                {
                    Int16 exceptionId = reader.ReadInt16();
                    this._stopStreamWaitHandle.SetException( message.SequenceNumber, this.CreateException( exceptionId ) );
                    return;
                }

                this._stopStreamWaitHandle.SetResult( message.SequenceNumber, null );
            }
            catch ( Exception e )
            {
                this._stopStreamWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( e, message ) );
            }
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private Exception CreateException( Int16 exceptionId )
        {
            switch ( exceptionId )
            {
                case 0x400:
                    return new WeighingStatusStreamUnknownErrorException();
                case 0x401:
                    return new WeighingStatusStreamInvalidParamException();
                default:
                    return CreateFrameworkException( exceptionId );
            }
        }

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        protected override void Dispose( bool disposing )
        {
            if ( !this._disposed )
            {
                if ( disposing )
                {
                    this._startStreamWaitHandle.Dispose();
                    this._stopStreamWaitHandle.Dispose();
                }
                this._disposed = true;
            }
            base.Dispose( disposing );
        }
    }
}
