namespace PRIRONOR.DaVinci.Devices.Production.Generated
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class ProductionProxy : ProxyBase, IProductionProxy
    {
        /// <summary>
        /// The maximum transfer unit (mtu) for this interface. This means that no messages on this interface are larger
        /// than this number (in bytes).
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int ProductionMtu = 36;

        /// <summary>
        /// This is the interface id for this interface. This interface id must never change once a version is released.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short ProductionInterfaceId = 71;
    
        /// <summary>
        /// This is the interface version for this interface. This interface version must never change once a version is released.
        /// Whenever the interface version is changed the interface id must change.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte ProductionInterfaceVersion = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetNoOfProcessesProcedureIndex = 0;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetProcessStateProcedureIndex = 1;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetProcessStateProcedureIndex = 2;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getNoOfProcessesSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getProcessStateSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setProcessStateSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<short> _getNoOfProcessesWaitHandle;
 
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ProcessState> _getProcessStateWaitHandle;
       
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setProcessStateWaitHandle;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ProductionProxy(byte targetNodeId)
            : base(targetNodeId, (short)71, 0)
        {
            this._getNoOfProcessesWaitHandle = new ResultWaitHandle<short>(this._getNoOfProcessesSequence.GetAndIncrement());
            
            this._getProcessStateWaitHandle = new ResultWaitHandle<ProcessState>(this._getProcessStateSequence.GetAndIncrement());
            
            this._setProcessStateWaitHandle = new ResultWaitHandle<object>(this._setProcessStateSequence.GetAndIncrement());
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ProductionProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ProductionProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, (short)71, 0, dispatcher)
        {
            this._getNoOfProcessesWaitHandle = new ResultWaitHandle<short>(this._getNoOfProcessesSequence.GetAndIncrement());
            this._getProcessStateWaitHandle = new ResultWaitHandle<ProcessState>(this._getProcessStateSequence.GetAndIncrement());
            this._setProcessStateWaitHandle = new ResultWaitHandle<object>(this._setProcessStateSequence.GetAndIncrement());
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[]{
                        new ResponseHandlerDefinition(0, new ResponseHandler(GetNoOfProcessesResponseHandler)),
                        new ResponseHandlerDefinition(1, new ResponseHandler(GetProcessStateResponseHandler)),
                        new ResponseHandlerDefinition(2, new ResponseHandler(SetProcessStateResponseHandler))};
            }
        }

        #region GetNoOfProcesses

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public short GetNoOfProcesses()
        {
			return this.GetNoOfProcesses(null /* millisecondsTimeout */);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public short GetNoOfProcesses(int? millisecondsTimeout)
        {
            IRpcMessage rpcMessage = this.CreateTwoWayRequest(0, 14);
            byte sequenceNumber;
			lock (this._getNoOfProcessesSequence)
			{
				sequenceNumber = this._getNoOfProcessesSequence.GetAndIncrement();
				
				// Call Reset on the wait handle to prepare for an incoming response
				this._getNoOfProcessesWaitHandle.Reset(sequenceNumber);

				// Do the request and wait for response
				this.SendTwoWayRequest(sequenceNumber, rpcMessage);
				short result = SyncWait(this._getNoOfProcessesWaitHandle, millisecondsTimeout ?? DefaultTimeout);
				return result;
			}
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetNoOfProcessesResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // Set the exception!
                    this._getNoOfProcessesWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                    return;
                }

                short returnValue = reader.ReadInt16();
                this._getNoOfProcessesWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getNoOfProcessesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion

        #region GetProcessState

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ProcessState GetProcessState(short processIndex)
        {
			return this.GetProcessState(processIndex, null /* millisecondsTimeout */);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ProcessState GetProcessState(short processIndex, int? millisecondsTimeout)
        {
            IRpcMessage rpcMessage = this.CreateTwoWayRequest(1, 36);
            SerializerWriter writer = new SerializerWriter(rpcMessage.Arguments);
            writer.Write(processIndex);
            byte sequenceNumber;
			lock (this._getProcessStateSequence)
			{
				sequenceNumber = this._getProcessStateSequence.GetAndIncrement();
				
				// Call Reset on the wait handle to prepare for an incoming response
				this._getProcessStateWaitHandle.Reset(sequenceNumber);

				// Do the request and wait for response
				this.SendTwoWayRequest(sequenceNumber, rpcMessage);
				ProcessState result = SyncWait(this._getProcessStateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
				return result;
			}
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetProcessStateResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // Set the exception!
                    this._getProcessStateWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                    return;
                }

                ProcessState returnValue = reader.Read<ProcessState>();
                this._getProcessStateWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getProcessStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion

        #region SetProcessState

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetProcessState(ProcessState processState)
        {
			this.SetProcessState(processState, null /* millisecondsTimeout */);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetProcessState(ProcessState processState, int? millisecondsTimeout)
        {
            IRpcMessage rpcMessage = this.CreateTwoWayRequest(2, 36);
            SerializerWriter writer = new SerializerWriter(rpcMessage.Arguments);
            writer.Write(processState);
            byte sequenceNumber;
			lock (this._setProcessStateSequence)
			{
				sequenceNumber = this._setProcessStateSequence.GetAndIncrement();
				
				// Call Reset on the wait handle to prepare for an incoming response
				this._setProcessStateWaitHandle.Reset(sequenceNumber);

				// Do the request and wait for response
				this.SendTwoWayRequest(sequenceNumber, rpcMessage);
				SyncWait(this._setProcessStateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
			}
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetProcessStateResponseHandler(IRpcMessage message)
        {
            try
            {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    // Set the exception!
                    this._setProcessStateWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                    return;
                }

                this._setProcessStateWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._setProcessStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 1024:
                    return new ProductionUnknownErrorException();
                case 1025:
                    return new ProductionInvalidParamException();
                case 1026:
                    return new ProductionReadErrorException();
                case 1027:
                    return new ProductionNotStoredException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this._getNoOfProcessesWaitHandle.Dispose();
                    this._getProcessStateWaitHandle.Dispose();
                    this._setProcessStateWaitHandle.Dispose();
                }
                this._disposed = true;
            }

            // Call base class
            base.Dispose(disposing);
        }

    }

}
