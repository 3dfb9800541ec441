namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	using System;
	using System.Collections.Generic;
	using PRIRONOR.Spectra.MtRpc;
	using PRIRONOR.Spectra.MtRpc.Serializer;

	# pragma warning disable 1591
	/// <summary>
	/// Portal for the LabXManualOperationService service.
	/// </summary>
	public class LabXManualOperationServiceProxy : ProxyBase, ILabXManualOperationServiceProxy
	{
		#region Private Members
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private bool _disposed;
		
		#endregion
		
		#region Error Codes
	
		#endregion Error Codes
		
		#region Messages Sizes
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const Int32 LabXManualOperationServiceMtu = 391429;
		#endregion Messages Sizes
		
		#region Interface Information
		
		/// <summary>
		/// Gets the interface ID.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const Int16 LabXManualOperationServiceInterfaceId = 13;
		/// <summary>
		/// Gets the API version ID.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const Byte LabXManualOperationServiceInterfaceVersion = 0;
		#endregion
		
		#region Methods and response handlers
		/// <summary>
		///  Method index for Cancel.
		/// </summary> 
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private const int CancelProcedureIndex = 0;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private readonly ResultWaitHandle<object> _cancelWaitHandle;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private readonly ByteSequence _cancelSequence = new ByteSequence(0, 15);
		/// <summary>
		///  Method index for GetList.
		/// </summary> 
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private const int GetListProcedureIndex = 1;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private readonly ResultWaitHandle<GetListResponse> _getListWaitHandle;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private readonly ByteSequence _getListSequence = new ByteSequence(0, 15);
		/// <summary>
		///  Method index for TryCancel.
		/// </summary> 
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private const int TryCancelProcedureIndex = 2;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private readonly ResultWaitHandle<Boolean> _tryCancelWaitHandle;
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private readonly ByteSequence _tryCancelSequence = new ByteSequence(0, 15);
	
		#endregion Methods and response handlers
		
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] 
		public LabXManualOperationServiceProxy(byte targetNodeId) : 
				base(targetNodeId, LabXManualOperationServiceInterfaceId, LabXManualOperationServiceInterfaceVersion)
		{
			_cancelWaitHandle = new ResultWaitHandle<object>(_cancelSequence.GetAndIncrement());
			_getListWaitHandle = new ResultWaitHandle<GetListResponse>(_getListSequence.GetAndIncrement());
			_tryCancelWaitHandle = new ResultWaitHandle<Boolean>(_tryCancelSequence.GetAndIncrement());
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXManualOperationServiceProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
		{
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXManualOperationServiceProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, LabXManualOperationServiceInterfaceId, LabXManualOperationServiceInterfaceVersion, dispatcher)
		{
			_cancelWaitHandle = new ResultWaitHandle<object>(_cancelSequence.GetAndIncrement());
			_getListWaitHandle = new ResultWaitHandle<GetListResponse>(_getListSequence.GetAndIncrement());
			_tryCancelWaitHandle = new ResultWaitHandle<Boolean>(_tryCancelSequence.GetAndIncrement());
		}
		/// <summary>
		/// Gets a list of RPC handlers along with handler functions.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
		{
			get
			{
				return new ResponseHandlerDefinition[] { 
        new ResponseHandlerDefinition(CancelProcedureIndex, CancelResponseHandler),        new ResponseHandlerDefinition(GetListProcedureIndex, GetListResponseHandler),        new ResponseHandlerDefinition(TryCancelProcedureIndex, TryCancelResponseHandler) };
			}
		}
		/// <inheritdoc />
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void Cancel()
        {
            Cancel(null);
		}
        /// <inheritdoc />
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void Cancel(Int32? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(CancelProcedureIndex, 11);

            byte sequence;
            lock (_cancelSequence)
            {
            sequence = _cancelSequence.GetAndIncrement();
            _cancelWaitHandle.Reset(sequence);

            SendTwoWayRequest(sequence, request);

            SyncWait(_cancelWaitHandle, millisecondsTimeout != null ? millisecondsTimeout.Value : DefaultTimeout);
            }
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _cancelWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                _cancelWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _cancelWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
		}
		/// <inheritdoc />
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetListResponse GetList(GetListRequest parameters)
        {
            return GetList(parameters, null);
		}
        /// <inheritdoc />
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public GetListResponse GetList(GetListRequest parameters, Int32? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(GetListProcedureIndex, LabXManualOperationServiceMtu);
           SerializerWriter arguments = new SerializerWriter(request.Arguments);
           arguments.Write(parameters);

            byte sequence;
            lock (_getListSequence)
            {
            sequence = _getListSequence.GetAndIncrement();
            _getListWaitHandle.Reset(sequence);

            SendTwoWayRequest(sequence, request);

            return SyncWait(_getListWaitHandle, millisecondsTimeout != null ? millisecondsTimeout.Value : DefaultTimeout);
            }
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetListResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _getListWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                 GetListResponse value0 = reader.Read<GetListResponse>();
                _getListWaitHandle.SetResult(message.SequenceNumber, value0);
                }
            }
            catch (Exception ex)
            {
                _getListWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
		}
		/// <inheritdoc />
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public Boolean TryCancel()
        {
            return TryCancel(null);
		}
        /// <inheritdoc />
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public Boolean TryCancel(Int32? millisecondsTimeout)
        {
            IRpcMessage request = CreateTwoWayRequest(TryCancelProcedureIndex, 13);

            byte sequence;
            lock (_tryCancelSequence)
            {
            sequence = _tryCancelSequence.GetAndIncrement();
            _tryCancelWaitHandle.Reset(sequence);

            SendTwoWayRequest(sequence, request);

            return SyncWait(_tryCancelWaitHandle, millisecondsTimeout != null ? millisecondsTimeout.Value : DefaultTimeout);
            }
		}
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void TryCancelResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == Spectra.MtRpc.RpcMessageType.Exception)
                {
                    _tryCancelWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {
                 Boolean value0 = reader.ReadBool();
                _tryCancelWaitHandle.SetResult(message.SequenceNumber, value0);
                }
            }
            catch (Exception ex)
            {
                _tryCancelWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
		}
		/// <summary>
		/// Creates an exception based on exception identifier.
		/// </summary>
		/// <param name="exceptionId">Exception identifier.</param>
		/// <returns>Exception.</returns>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private new Exception CreateException(Int16 exceptionId)
        {
            switch (exceptionId)
            {

            case 10001:
                return new InstrumentNotImplementedException();
            case 10002:
                return new InstrumentArgumentException();
            case 10003:
                return new InstrumentInvalidOperationException();
            case 10004:
                return new InstrumentNotSupportedException();
            case 10100:
                return new InstrumentNoPublicKeyRegisteredException();
            default:
                return CreateFrameworkException(exceptionId);
            }
        }
		/// <summary>
		/// Disposes the object and all its resources.
		/// </summary>
		/// <param name="disposing">True is disposing (should dispose managed objects).</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
                    _cancelWaitHandle.Dispose();
                    _getListWaitHandle.Dispose();
                    _tryCancelWaitHandle.Dispose();

				}

				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
	# pragma warning restore 1591
}
