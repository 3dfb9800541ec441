using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated
{
    [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
    public class WeighingDisplayProxy : ProxyBase, IWeighingDisplayProxy
    {
        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const int WeighingDisplayMtu = 139;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short WeighingDisplayInterfaceId = 21;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const byte WeighingDisplayInterfaceVersion = 0;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const int SetSmartTracPropertiesProcedureIndex = 0;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const int SetMessageIconProcedureIndex = 1;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const int SetCustomUnitProcedureIndex = 2;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const int SetTestModeProcedureIndex = 3;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const int SetGwpIconProcedureIndex = 4;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ByteSequence _setSmartTracPropertiesSequence = new ByteSequence( 0, 15 );

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ResultWaitHandle<object> _setSmartTracPropertiesWaitHandle;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ByteSequence _setMessageIconSequence = new ByteSequence( 0, 15 );

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ResultWaitHandle<object> _setMessageIconWaitHandle;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ByteSequence _setCustomUnitSequence = new ByteSequence( 0, 15 );

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ResultWaitHandle<object> _setCustomUnitWaitHandle;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ByteSequence _setTestModeSequence = new ByteSequence( 0, 15 );

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ResultWaitHandle<object> _setTestModeWaitHandle;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ByteSequence _setGwpIconSequence = new ByteSequence( 0, 15 );

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private readonly ResultWaitHandle<object> _setGwpIconWaitHandle;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private bool _disposed;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingDisplayProxy( byte targetNodeId )
            : base( targetNodeId, WeighingDisplayInterfaceId, WeighingDisplayInterfaceVersion )
        {
            _setSmartTracPropertiesWaitHandle = new ResultWaitHandle<object>( _setSmartTracPropertiesSequence.GetAndIncrement() );
            _setMessageIconWaitHandle = new ResultWaitHandle<object>( _setMessageIconSequence.GetAndIncrement() );
            _setCustomUnitWaitHandle = new ResultWaitHandle<object>( _setCustomUnitSequence.GetAndIncrement() );
            _setTestModeWaitHandle = new ResultWaitHandle<object>( _setTestModeSequence.GetAndIncrement() );
            _setGwpIconWaitHandle = new ResultWaitHandle<object>( _setGwpIconSequence.GetAndIncrement() );
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingDisplayProxy( IRpcDispatcher dispatcher )
            : this( 0, dispatcher )
        {
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingDisplayProxy( byte targetNodeId, IRpcDispatcher dispatcher )
            : base( targetNodeId, WeighingDisplayInterfaceId, WeighingDisplayInterfaceVersion, dispatcher )
        {
            _setSmartTracPropertiesWaitHandle = new ResultWaitHandle<object>( _setSmartTracPropertiesSequence.GetAndIncrement() );
            _setMessageIconWaitHandle = new ResultWaitHandle<object>( _setMessageIconSequence.GetAndIncrement() );
            _setCustomUnitWaitHandle = new ResultWaitHandle<object>( _setCustomUnitSequence.GetAndIncrement() );
            _setTestModeWaitHandle = new ResultWaitHandle<object>( _setTestModeSequence.GetAndIncrement() );
            _setGwpIconWaitHandle = new ResultWaitHandle<object>( _setGwpIconSequence.GetAndIncrement() );
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                   new ResponseHandlerDefinition( SetSmartTracPropertiesProcedureIndex, SetSmartTracPropertiesResponseHandler ),
                   new ResponseHandlerDefinition( SetMessageIconProcedureIndex, SetMessageIconResponseHandler ),
                   new ResponseHandlerDefinition( SetCustomUnitProcedureIndex, SetCustomUnitResponseHandler ),
                   new ResponseHandlerDefinition( SetTestModeProcedureIndex, SetTestModeResponseHandler ),
                   new ResponseHandlerDefinition( SetGwpIconProcedureIndex, SetGwpIconResponseHandler ),
                };
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetSmartTracProperties( SmartTracProperties properties )
        {
            SetSmartTracProperties( properties, null );
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetSmartTracProperties( SmartTracProperties properties, int? millisecondsTimeout )
        {
            var message = CreateTwoWayRequest( SetSmartTracPropertiesProcedureIndex, WeighingDisplayMtu );
            var buffer = new SerializerWriter( message.Arguments );
            buffer.Write( properties );
            lock( _setSmartTracPropertiesSequence )
            {
                var sequenceNumber = _setSmartTracPropertiesSequence.GetAndIncrement();
                _setSmartTracPropertiesWaitHandle.Reset( sequenceNumber );
                SendTwoWayRequest( sequenceNumber, message );
                SyncWait( _setSmartTracPropertiesWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void SetSmartTracPropertiesResponseHandler( IRpcMessage message )
        {
            try
            {
                var deserializer = new SerializerReader( message.Arguments );
                if( message.MessageType == RpcMessageType.Exception )
                {
                    _setSmartTracPropertiesWaitHandle.SetException( message.SequenceNumber, CreateException( deserializer.ReadInt16() ) );
                }
                else
                {
                    _setSmartTracPropertiesWaitHandle.SetResult( message.SequenceNumber, null );
                }
            }
            catch( Exception exception )
            {
                _setSmartTracPropertiesWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( exception, message ) );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetMessageIcon( MessageIcon messageIcon )
        {
            SetMessageIcon( messageIcon, null );
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetMessageIcon( MessageIcon messageIcon, int? millisecondsTimeout )
        {
            var message = CreateTwoWayRequest( SetMessageIconProcedureIndex, 14 );
            var buffer = new SerializerWriter( message.Arguments );
            buffer.Write( messageIcon );
            lock( _setMessageIconSequence )
            {
                var sequenceNumber = _setMessageIconSequence.GetAndIncrement();
                _setMessageIconWaitHandle.Reset( sequenceNumber );
                SendTwoWayRequest( sequenceNumber, message );
                SyncWait( _setMessageIconWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void SetMessageIconResponseHandler( IRpcMessage message )
        {
            try
            {
                var deserializer = new SerializerReader( message.Arguments );
                if( message.MessageType == RpcMessageType.Exception )
                {
                    _setMessageIconWaitHandle.SetException( message.SequenceNumber, CreateException( deserializer.ReadInt16() ) );
                }
                else
                {
                    _setMessageIconWaitHandle.SetResult( message.SequenceNumber, null );
                }
            }
            catch( Exception exception )
            {
                _setMessageIconWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( exception, message ) );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetCustomUnit( CustomUnitProperties properties )
        {
            SetCustomUnit( properties, null );
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetCustomUnit( CustomUnitProperties properties, int? millisecondsTimeout )
        {
            var message = CreateTwoWayRequest( SetCustomUnitProcedureIndex, 26 );
            var buffer = new SerializerWriter( message.Arguments );
            buffer.Write( properties );
            lock( _setCustomUnitSequence )
            {
                var sequenceNumber = _setCustomUnitSequence.GetAndIncrement();
                _setCustomUnitWaitHandle.Reset( sequenceNumber );
                SendTwoWayRequest( sequenceNumber, message );
                SyncWait( _setCustomUnitWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void SetCustomUnitResponseHandler( IRpcMessage message )
        {
            try
            {
                var deserializer = new SerializerReader( message.Arguments );
                if( message.MessageType == RpcMessageType.Exception )
                {
                    _setCustomUnitWaitHandle.SetException( message.SequenceNumber, CreateException( deserializer.ReadInt16() ) );
                }
                else
                {
                    _setCustomUnitWaitHandle.SetResult( message.SequenceNumber, null );
                }
            }
            catch( Exception exception )
            {
                _setCustomUnitWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( exception, message ) );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetTestMode( bool enableTestMode )
        {
            SetTestMode( enableTestMode, null );
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetTestMode( bool enableTestMode, int? millisecondsTimeout )
        {
            var message = CreateTwoWayRequest( SetTestModeProcedureIndex, 13 );
            var buffer = new SerializerWriter( message.Arguments );
            buffer.Write( enableTestMode );
            lock( _setTestModeSequence )
            {
                var sequenceNumber = _setTestModeSequence.GetAndIncrement();
                _setTestModeWaitHandle.Reset( sequenceNumber );
                SendTwoWayRequest( sequenceNumber, message );
                SyncWait( _setTestModeWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void SetTestModeResponseHandler( IRpcMessage message )
        {
            try
            {
                var deserializer = new SerializerReader( message.Arguments );
                if( message.MessageType == RpcMessageType.Exception )
                {
                    _setTestModeWaitHandle.SetException( message.SequenceNumber, CreateException( deserializer.ReadInt16() ) );
                }
                else
                {
                    _setTestModeWaitHandle.SetResult( message.SequenceNumber, null );
                }
            }
            catch( Exception exception )
            {
                _setTestModeWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( exception, message ) );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetGwpIcon( GwpIcon gwpIcon )
        {
            SetGwpIcon( gwpIcon, null );
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public void SetGwpIcon( GwpIcon gwpIcon, int? millisecondsTimeout )
        {
            var message = CreateTwoWayRequest( SetGwpIconProcedureIndex, 14 );
            var buffer = new SerializerWriter( message.Arguments );
            buffer.Write( gwpIcon );
            lock( _setGwpIconSequence )
            {
                var sequenceNumber = _setGwpIconSequence.GetAndIncrement();
                _setGwpIconWaitHandle.Reset( sequenceNumber );
                SendTwoWayRequest( sequenceNumber, message );
                SyncWait( _setGwpIconWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void SetGwpIconResponseHandler( IRpcMessage message )
        {
            try
            {
                var deserializer = new SerializerReader( message.Arguments );
                if( message.MessageType == RpcMessageType.Exception )
                {
                    _setGwpIconWaitHandle.SetException( message.SequenceNumber, CreateException( deserializer.ReadInt16() ) );
                }
                else
                {
                    _setGwpIconWaitHandle.SetResult( message.SequenceNumber, null );
                }
            }
            catch( Exception exception )
            {
                _setGwpIconWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( exception, message ) );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private Exception CreateException( short exceptionId )
        {
            switch( exceptionId )
            {
                case 0x400:
                    return new WeighingDisplayUnknownErrorException();
                default:
                    return CreateFrameworkException( exceptionId );
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        protected override void Dispose( bool disposing )
        {
            if( !_disposed )
            {
                if( disposing )
                {
                    _setSmartTracPropertiesWaitHandle.Dispose();
                    _setMessageIconWaitHandle.Dispose();
                    _setCustomUnitWaitHandle.Dispose();
                    _setTestModeWaitHandle.Dispose();
                    _setGwpIconWaitHandle.Dispose();
                }

                _disposed = true;
            }

            base.Dispose( disposing );
        }
    }
}
