using System;
using System.Collections.Generic;
using System.IO;

using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette
{

	#region McpProxy

	/// <summary>
	/// Communication proxy class that can be used to access remote implementation of the <see cref="McpProxy" /> interface.
	/// </summary>
	
	public class McpProxy : ProxyBase, IMcpProxy
	{



		/// <summary>
		/// The maximum transfer unit of the interface
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public const Int32 McpMtu = 18;


		/// <summary>
		/// The interface ID assigned to <see cref="McpProxy" /> by the RPC framework
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public const Int16 McpInterfaceId = 87;

		/// <summary>
		/// The interface version of <see cref="McpProxy" />
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public const Byte McpInterfaceVersion = 0;

		/// <summary>
		/// The index number of operation MoveToContainer of interface McpProxy
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		const Int32 MoveToContainerProcedureIndex = 0;
		/// <summary>
		/// The index number of operation GetCurrentContainer of interface McpProxy
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		const Int32 GetCurrentContainerProcedureIndex = 1;
		/// <summary>
		/// The index number of operation CancelMovement of interface McpProxy
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		const Int32 CancelMovementProcedureIndex = 2;
		/// <summary>
		/// The index number of operation GetDeviceStatus of interface McpProxy
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		const Int32 GetDeviceStatusProcedureIndex = 3;


		/// <summary>
		/// Wait handle used to wait for the response of method MoveToContainer
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ResultWaitHandle<Object> _moveToContainerWaitHandle;
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ByteSequence _moveToContainerSequence = new ByteSequence( 0 ,  15  );
		/// <summary>
		/// Wait handle used to wait for the response of method GetCurrentContainer
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ResultWaitHandle<ContainerAndStatus> _getCurrentContainerWaitHandle;
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ByteSequence _getCurrentContainerSequence = new ByteSequence( 0 ,  15  );
		/// <summary>
		/// Wait handle used to wait for the response of method CancelMovement
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ResultWaitHandle<CancelMovement> _cancelMovementWaitHandle;
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ByteSequence _cancelMovementSequence = new ByteSequence( 0 ,  15  );
		/// <summary>
		/// Wait handle used to wait for the response of method GetDeviceStatus
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ResultWaitHandle<DeviceStatus> _getDeviceStatusWaitHandle;
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private readonly ByteSequence _getDeviceStatusSequence = new ByteSequence( 0 ,  15  );

		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private Boolean _disposed;

		/// <summary>
		/// Constructor of the <see cref="McpProxy" /> proxy. 
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public McpProxy( Byte targetNodeId ) : base(targetNodeId, McpInterfaceId, McpInterfaceVersion)
		{
			_moveToContainerWaitHandle = new ResultWaitHandle<Object>(_moveToContainerSequence.GetAndIncrement());
			_getCurrentContainerWaitHandle = new ResultWaitHandle<ContainerAndStatus>(_getCurrentContainerSequence.GetAndIncrement());
			_cancelMovementWaitHandle = new ResultWaitHandle<CancelMovement>(_cancelMovementSequence.GetAndIncrement());
			_getDeviceStatusWaitHandle = new ResultWaitHandle<DeviceStatus>(_getDeviceStatusSequence.GetAndIncrement());
		}

		/// <summary>
		/// Constructor of the <see cref="McpProxy" /> proxy. 
		///  When using this constructor the default remote node is targeted.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public McpProxy( IRpcDispatcher dispatcher) : this( 0 , dispatcher)
		{
		}

		/// <summary>
		/// Constructor of the <see cref="McpProxy" /> proxy
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public McpProxy( Byte targetNodeId, IRpcDispatcher dispatcher ) : base(targetNodeId, McpInterfaceId, McpInterfaceVersion, dispatcher)
		{
			_moveToContainerWaitHandle = new ResultWaitHandle<Object>(_moveToContainerSequence.GetAndIncrement());
			_getCurrentContainerWaitHandle = new ResultWaitHandle<ContainerAndStatus>(_getCurrentContainerSequence.GetAndIncrement());
			_cancelMovementWaitHandle = new ResultWaitHandle<CancelMovement>(_cancelMovementSequence.GetAndIncrement());
			_getDeviceStatusWaitHandle = new ResultWaitHandle<DeviceStatus>(_getDeviceStatusSequence.GetAndIncrement());
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
		{
			get
			{
				return new []
				{
					new ResponseHandlerDefinition( MoveToContainerProcedureIndex,  MoveToContainerResponseHandler ),
					new ResponseHandlerDefinition( GetCurrentContainerProcedureIndex,  GetCurrentContainerResponseHandler ),
					new ResponseHandlerDefinition( CancelMovementProcedureIndex,  CancelMovementResponseHandler ),
					new ResponseHandlerDefinition( GetDeviceStatusProcedureIndex,  GetDeviceStatusResponseHandler )

				};
			}
		}
		/// <summary>
		/// Proxy side implementation of interface McpProxy operation MoveToContainer
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public void MoveToContainer( Byte container )
		{
			MoveToContainer( container, default( Int32? ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public void MoveToContainer( Byte container, Int32? millisecondsTimeout )
		{
			IRpcMessage request = CreateTwoWayRequest( MoveToContainerProcedureIndex, 13 );

			SerializerWriter argWriter = new SerializerWriter( request.Arguments );

			argWriter.Write( container );

			Byte sequenceNumber;
			lock (_moveToContainerSequence)
			{
				sequenceNumber = _moveToContainerSequence.GetAndIncrement();
				_moveToContainerWaitHandle.Reset(sequenceNumber); 
				SendTwoWayRequest( sequenceNumber, request );

				SyncWait( _moveToContainerWaitHandle, ( millisecondsTimeout.HasValue ) ? millisecondsTimeout.Value : DefaultTimeout );
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private void MoveToContainerResponseHandler( IRpcMessage message )
		{
			try
			{
				SerializerReader argReader = new SerializerReader( message.Arguments );
				if ( message.MessageType == RpcMessageType.Exception )
				{
					Int16 exceptionId = argReader.ReadInt16();
					this._moveToContainerWaitHandle.SetException( message.SequenceNumber, CreateException( exceptionId ) );
					return;
				}

				this._moveToContainerWaitHandle.SetResult( message.SequenceNumber, null);
			}
			catch ( Exception ex )
			{
				this._moveToContainerWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( ex, message ) );
			}
		}
		/// <summary>
		/// Proxy side implementation of interface McpProxy operation GetCurrentContainer
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public ContainerAndStatus GetCurrentContainer()
		{
			return this.GetCurrentContainer( default( Int32? ) );
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public ContainerAndStatus GetCurrentContainer( Int32? millisecondsTimeout )
		{
			IRpcMessage request = CreateTwoWayRequest( GetCurrentContainerProcedureIndex, McpMtu );

			Byte sequenceNumber;
			lock (_getCurrentContainerSequence)
			{
				sequenceNumber = _getCurrentContainerSequence.GetAndIncrement();
				_getCurrentContainerWaitHandle.Reset(sequenceNumber); 
				SendTwoWayRequest( sequenceNumber, request );

				return SyncWait( _getCurrentContainerWaitHandle, ( millisecondsTimeout.HasValue ) ? millisecondsTimeout.Value : DefaultTimeout );
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private void GetCurrentContainerResponseHandler( IRpcMessage message )
		{
			try
			{
				SerializerReader argReader = new SerializerReader( message.Arguments );
				if ( message.MessageType == RpcMessageType.Exception )
				{
					Int16 exceptionId = argReader.ReadInt16();
					this._getCurrentContainerWaitHandle.SetException( message.SequenceNumber, CreateException( exceptionId ) );
					return;
				}

				ContainerAndStatus result;
				result = argReader.Read<ContainerAndStatus>();

				this._getCurrentContainerWaitHandle.SetResult( message.SequenceNumber, result);
			}
			catch ( Exception ex )
			{
				this._getCurrentContainerWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( ex, message ) );
			}
		}
		/// <summary>
		/// Proxy side implementation of interface McpProxy operation CancelMovement
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public CancelMovement CancelMovement()
		{
			return CancelMovement( default( Int32? ) );
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public CancelMovement CancelMovement( Int32? millisecondsTimeout )
		{
			IRpcMessage request = CreateTwoWayRequest( CancelMovementProcedureIndex, 14 );



			Byte sequenceNumber;
			lock (_cancelMovementSequence)
			{
				sequenceNumber = _cancelMovementSequence.GetAndIncrement();
				_cancelMovementWaitHandle.Reset(sequenceNumber); 
				SendTwoWayRequest( sequenceNumber, request );

				return SyncWait( _cancelMovementWaitHandle, ( millisecondsTimeout.HasValue ) ? millisecondsTimeout.Value : DefaultTimeout );
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private void CancelMovementResponseHandler( IRpcMessage message )
		{
			try
			{
				SerializerReader argReader = new SerializerReader( message.Arguments );
				if ( message.MessageType == RpcMessageType.Exception )
				{
					Int16 exceptionId = argReader.ReadInt16();
					this._cancelMovementWaitHandle.SetException( message.SequenceNumber, CreateException( exceptionId ) );
					return;
				}

				CancelMovement result;
				result = argReader.ReadEnum<CancelMovement>();

				this._cancelMovementWaitHandle.SetResult( message.SequenceNumber, result);
			}
			catch ( Exception ex )
			{
				this._cancelMovementWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( ex, message ) );
			}
		}
		/// <summary>
		/// Proxy side implementation of interface McpProxy operation GetDeviceStatus
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public DeviceStatus GetDeviceStatus()
		{
			return GetDeviceStatus( default( Int32? ) );
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public DeviceStatus GetDeviceStatus( Int32? millisecondsTimeout )
		{
			IRpcMessage request = CreateTwoWayRequest( GetDeviceStatusProcedureIndex, 14 );



			Byte sequenceNumber;
			lock (_getDeviceStatusSequence)
			{
				sequenceNumber = _getDeviceStatusSequence.GetAndIncrement();
				_getDeviceStatusWaitHandle.Reset(sequenceNumber); 
				SendTwoWayRequest( sequenceNumber, request );

				return SyncWait( _getDeviceStatusWaitHandle, ( millisecondsTimeout.HasValue ) ? millisecondsTimeout.Value : DefaultTimeout );
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private void GetDeviceStatusResponseHandler( IRpcMessage message )
		{
			try
			{
				SerializerReader argReader = new SerializerReader( message.Arguments );
				if ( message.MessageType == RpcMessageType.Exception )
				{
					Int16 exceptionId = argReader.ReadInt16();
					this._getDeviceStatusWaitHandle.SetException( message.SequenceNumber, CreateException( exceptionId ) );
					return;
				}

				DeviceStatus result;
				result = argReader.ReadEnum<DeviceStatus>();

				this._getDeviceStatusWaitHandle.SetResult( message.SequenceNumber, result);
			}
			catch ( Exception ex )
			{
				this._getDeviceStatusWaitHandle.SetException( message.SequenceNumber, CreateDeserializationError( ex, message ) );
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		private Exception CreateException(Int16 exceptionId)
		{
			switch ( exceptionId )
			{
				case McpInvalidParamException.Id:
					return new McpInvalidParamException();
				case McpOperationRefusedException.Id:
					return new McpOperationRefusedException();
				default:
					return CreateFrameworkException( exceptionId );

			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		protected override void Dispose(Boolean disposing)
		{
			if (!_disposed)
			{
				if(disposing)
				{
					this._moveToContainerWaitHandle.Dispose();
					this._getCurrentContainerWaitHandle.Dispose();
					this._cancelMovementWaitHandle.Dispose();
					this._getDeviceStatusWaitHandle.Dispose();
				}

				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}

	#endregion

}
namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette
{
	#region McpStub

	/// <summary>
	/// Server side stub that calls the implementation of the <see cref="IMcpServer" /> interface.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
	public class McpStub : StubBase<IMcpServer>, IMcpStub
	{

		public const Int32 McpMtu = 18;

		public const Int16 McpInterfaceId = 87;

		public const Byte McpInterfaceVersion = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		public McpStub( IMcpServer target )
			: base(McpInterfaceId, McpInterfaceVersion, target)
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public McpStub( IMcpServer target, IRpcDispatcher dispatcher )
			: base(McpInterfaceId, McpInterfaceVersion, target, dispatcher)
		{
		}
		public McpStub() : base(McpInterfaceId, McpInterfaceVersion) { }


		/// <summary>
		/// Request handler definitions, mapping a request handler method to an operation number
		/// </summary>
		public sealed override IEnumerable<RequestHandlerDefinition<IMcpServer>> RequestHandlerDefinitions
		{
			get
			{
				return new []
				{
					new RequestHandlerDefinition<IMcpServer>( MoveToContainerProcedureIndex,  true, 13, MoveToContainer),
					new RequestHandlerDefinition<IMcpServer>( GetCurrentContainerProcedureIndex,  true, McpMtu, GetCurrentContainer),
					new RequestHandlerDefinition<IMcpServer>( CancelMovementProcedureIndex,  true, 14, CancelMovement),
					new RequestHandlerDefinition<IMcpServer>( GetDeviceStatusProcedureIndex,  true, 14, GetDeviceStatus)
				};
			}
		}

		private void MoveToContainer( IMcpServer target, IRpcRequestHeader header, Stream arguments, Stream response )
		{
			// Construct serialization readers for parsing operation parameters
			SerializerReader argReader = new SerializerReader( arguments );
			
			// Deserialize the incoming parameter values
			Byte container = argReader.ReadUInt8();
			
			// Make the actual method call to the target implementation
			target.MoveToContainer( container );
		}

		private void GetCurrentContainer( IMcpServer target, IRpcRequestHeader header, Stream arguments, Stream response )
		{
			// Make the actual method call to the target implementation
			ContainerAndStatus result = target.GetCurrentContainer();
			
			// Construct serialization writers for writing back return values
			SerializerWriter resWriter = new SerializerWriter( response );

			// Serialize the return value
			resWriter.Write( result );
		}

		private void CancelMovement( IMcpServer target, IRpcRequestHeader header, Stream arguments, Stream response )
		{
			// Make the actual method call to the target implementation
			CancelMovement result = target.CancelMovement();
			
			// Construct serialization writers for writing back return values
			SerializerWriter resWriter = new SerializerWriter( response );

			// Serialize the return value
			resWriter.Write( result );
		}

		private void GetDeviceStatus( IMcpServer target, IRpcRequestHeader header, Stream arguments, Stream response )
		{
			// Make the actual method call to the target implementation
			DeviceStatus result = target.GetDeviceStatus();
			
			// Construct serialization writers for writing back return values
			SerializerWriter resWriter = new SerializerWriter( response );

			// Serialize the return value
			resWriter.Write( result );
		}

		private const Byte MoveToContainerProcedureIndex = 0;

		private const Byte GetCurrentContainerProcedureIndex = 1;

		private const Byte CancelMovementProcedureIndex = 2;

		private const Byte GetDeviceStatusProcedureIndex = 3;
	}

	#endregion
}


namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette
{
	#region Exceptions

#pragma warning disable 1591
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class McpInvalidParamException : RpcException
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public const Int16 Id = 1024;
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public McpInvalidParamException() : base(Id, "Invalid parameter") {}
	}
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class McpOperationRefusedException : RpcException
	{
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public const Int16 Id = 1025;
		[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
		public McpOperationRefusedException() : base(Id, "Operation refused") {}
	}
#pragma warning restore 1591
	#endregion
}

	namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette
	{

		#region ContainerAndStatus


		/// <summary>
		/// Custom serializable type of interface McpStub
		/// </summary>
		public class ContainerAndStatus : ICustomSerializable
		{
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			public SByte Container { get; set; }
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			public ContainerStatus ContainerStatus { get; set; }
	
			#region Equals and HashCode

			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			public override Boolean Equals(Object obj)
			{
				ContainerAndStatus typedObject = obj as ContainerAndStatus;
				if (typedObject == null)
				{
					return false;
				}
				if (ReferenceEquals(this, obj))
				{
					return true;
				}
				return Equals( typedObject );
			}

			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			protected Boolean Equals(ContainerAndStatus typedObject)
			{
				if (typedObject == null )
				{
					return false;
				}

				if( Container != typedObject.Container )
				{
					return false;

				}
				if( this.ContainerStatus != typedObject.ContainerStatus )
				{
					return false;

				}
				return true;
			}

			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			public override Int32 GetHashCode()
			{
				Int32 hash = 17;
				hash = ( hash * 23 ) + Container.GetHashCode();
				hash = ( hash * 23 ) + this.ContainerStatus.GetHashCode();
				return hash;
			}

			#endregion


			#region ICustomSerializable members

			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			public virtual Byte HierarchyId { get { return 0; } }
			
			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			public virtual void GetObjectData( SerializerWriter writer )
			{
				writer.Write( Container );
				writer.Write( this.ContainerStatus );
			}

			[System.CodeDom.Compiler.GeneratedCodeAttribute( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
			public virtual void SetObjectData( SerializerReader reader )
			{
				Container = reader.ReadInt8();
				this.ContainerStatus = reader.ReadEnum<ContainerStatus>();
			}



			#endregion
		}

		#endregion
	}
