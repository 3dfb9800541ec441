namespace PRIRONOR.DaVinci.Devices.Pump.Generated {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    /// <summary>
    /// Provides a proxy object for interface Pump
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class PumpProxy : ProxyBase, IPumpProxy, IProxy {
        
        #region Fields and Constants
        /// <summary>
        /// Maximum transmission unit
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int PumpMtu = 16;
        
        /// <summary>
        /// Interface Id
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short PumpInterfaceId = 89;
        
        /// <summary>
        /// Interface version number
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte PumpInterfaceVersion = 0;
        
        /// <summary>
        /// Procedure Index for BuildPressure
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int BuildPressureProcedureIndex = 0;
                
        /// <summary>
        /// Procedure Index for ReleasePressure
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ReleasePressureProcedureIndex = 1;
                
        /// <summary>
        /// Procedure Index for SetPressureHoldDuration
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetPressureHoldDurationProcedureIndex = 2;
                
        /// <summary>
        /// Procedure Index for ResetPressureHoldTimeout
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ResetPressureHoldTimeoutProcedureIndex = 3;
                
        /// <summary>
        /// Procedure Index for GetCurrentState
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentStateProcedureIndex = 4;
                
        /// <summary>
        /// Procedure Index for GetPressureHoldDuration
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetPressureHoldDurationProcedureIndex = 5;
        #region Fields and Constants
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _buildPressureSequence = new ByteSequence(0, 15);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _releasePressureSequence = new ByteSequence(0, 15);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setPressureHoldDurationSequence = new ByteSequence(0, 15);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _resetPressureHoldTimeoutSequence = new ByteSequence(0, 15);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentStateSequence = new ByteSequence(0, 15);
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getPressureHoldDurationSequence = new ByteSequence(0, 15);
        #endregion
        #endregion
        
        #region Fields
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<UInt16> _buildPressureWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<UInt16> _releasePressureWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setPressureHoldDurationWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _resetPressureHoldTimeoutWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<State> _getCurrentStateWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<UInt16> _getPressureHoldDurationWaitHandle;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpProxy"/> class for the specified target <paramref name="targetNodeId"/>
        /// Uses the routing dispatcher singleton.
        /// </summary>
        /// <param name="targetNodeId">Target Node ID</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PumpProxy(byte targetNodeId)
                : base(targetNodeId, 89, 0x00) {
            this._buildPressureWaitHandle = new ResultWaitHandle<ushort>(this._buildPressureSequence.GetAndIncrement());
            this._releasePressureWaitHandle = new ResultWaitHandle<ushort>(this._releasePressureSequence.GetAndIncrement());
            this._setPressureHoldDurationWaitHandle = new ResultWaitHandle<object>(this._setPressureHoldDurationSequence.GetAndIncrement());
            this._resetPressureHoldTimeoutWaitHandle = new ResultWaitHandle<object>(this._resetPressureHoldTimeoutSequence.GetAndIncrement());
            this._getCurrentStateWaitHandle = new ResultWaitHandle<State>(this._getCurrentStateSequence.GetAndIncrement());
            this._getPressureHoldDurationWaitHandle = new ResultWaitHandle<ushort>(this._getPressureHoldDurationSequence.GetAndIncrement());
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpProxy"/> class for the default target, using the specified <paramref name="dispatcher"/>
        /// </summary>
        /// <param name="dispatcher">Dispatcher to use</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PumpProxy(IRpcDispatcher dispatcher) 
                : this(0x00, dispatcher) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpProxy"/> class for the specified target <paramref name="targetNodeId"/>, using the specified <paramref name="dispatcher"/>
        /// </summary>
        /// <param name="targetNodeId">Target Node ID</param>
        /// <param name="dispatcher">Dispatcher to use</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PumpProxy(byte targetNodeId, IRpcDispatcher dispatcher)
                : base(targetNodeId, 89, 0x00, dispatcher) {
            this._buildPressureWaitHandle = new ResultWaitHandle<ushort>(this._buildPressureSequence.GetAndIncrement());
            this._releasePressureWaitHandle = new ResultWaitHandle<ushort>(this._releasePressureSequence.GetAndIncrement());
            this._setPressureHoldDurationWaitHandle = new ResultWaitHandle<object>(this._setPressureHoldDurationSequence.GetAndIncrement());
            this._resetPressureHoldTimeoutWaitHandle = new ResultWaitHandle<object>(this._resetPressureHoldTimeoutSequence.GetAndIncrement());
            this._getCurrentStateWaitHandle = new ResultWaitHandle<State>(this._getCurrentStateSequence.GetAndIncrement());
            this._getPressureHoldDurationWaitHandle = new ResultWaitHandle<ushort>(this._getPressureHoldDurationSequence.GetAndIncrement());
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions {
            get {
                return new ResponseHandlerDefinition[] {
                        new ResponseHandlerDefinition(0x00, new ResponseHandler(BuildPressureResponseHandler)),
                        new ResponseHandlerDefinition(0x01, new ResponseHandler(ReleasePressureResponseHandler)),
                        new ResponseHandlerDefinition(0x02, new ResponseHandler(SetPressureHoldDurationResponseHandler)),
                        new ResponseHandlerDefinition(0x03, new ResponseHandler(ResetPressureHoldTimeoutResponseHandler)),
                        new ResponseHandlerDefinition(0x04, new ResponseHandler(GetCurrentStateResponseHandler)),
                        new ResponseHandlerDefinition(0x05, new ResponseHandler(GetPressureHoldDurationResponseHandler))};

            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 BuildPressure(float pressure) {
            return this.BuildPressure(pressure, null);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 BuildPressure(float pressure, int? millisecondsTimeout) {
            IRpcMessage request = CreateTwoWayRequest(0x00, PumpMtu);

            // marshal arguments
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(pressure);

            // lock around sequence number generation, registration and request sending
            lock (this._buildPressureSequence) {
                // generate new sequence number
                byte funcSequenceNum = this._buildPressureSequence.GetAndIncrement();

                // register the WaitHandle
                this._buildPressureWaitHandle.Reset(funcSequenceNum);

                // send request using specified sequence number
                this.SendTwoWayRequest(funcSequenceNum, request);

                return SyncWait(
                        this._buildPressureWaitHandle, 
                        (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void BuildPressureResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception) {
                    this._buildPressureWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    UInt16 result = reader.ReadUInt16();
                    this._buildPressureWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception error) {
                this._buildPressureWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(error, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 ReleasePressure() {
            return this.ReleasePressure(null);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 ReleasePressure(int? millisecondsTimeout) {
            IRpcMessage request = CreateTwoWayRequest(0x01, 14);

            // lock around sequence number generation, registration and request sending
            lock (this._releasePressureSequence) {
                // generate new sequence number
                byte funcSequenceNum = this._releasePressureSequence.GetAndIncrement();

                // register the WaitHandle
                this._releasePressureWaitHandle.Reset(funcSequenceNum);

                // send request using specified sequence number
                this.SendTwoWayRequest(funcSequenceNum, request);

                return SyncWait(
                    this._releasePressureWaitHandle, 
                    (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ReleasePressureResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception) {
                    this._releasePressureWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    UInt16 result = reader.ReadUInt16();
                    this._releasePressureWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception error) {
                this._releasePressureWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(error, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPressureHoldDuration(UInt16 time) {
            this.SetPressureHoldDuration(time, null);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPressureHoldDuration(UInt16 time, int? millisecondsTimeout) {
            IRpcMessage request = CreateTwoWayRequest(0x02, 14);

            // marshal arguments
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(time);

            // lock around sequence number generation, registration and request sending
            lock (this._setPressureHoldDurationSequence) {
                // generate new sequence number
                byte funcSequenceNum = this._setPressureHoldDurationSequence.GetAndIncrement();

                // register the WaitHandle
                this._setPressureHoldDurationWaitHandle.Reset(funcSequenceNum);

                // send request using specified sequence number
                this.SendTwoWayRequest(funcSequenceNum, request);

                SyncWait(
                    this._setPressureHoldDurationWaitHandle, 
                    (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetPressureHoldDurationResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception) {
                    this._setPressureHoldDurationWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._setPressureHoldDurationWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception error) {
                this._setPressureHoldDurationWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(error, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void ResetPressureHoldTimeout() {
            this.ResetPressureHoldTimeout(null);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void ResetPressureHoldTimeout(int? millisecondsTimeout) {
            IRpcMessage request = CreateTwoWayRequest(0x03, 11);

            // lock around sequence number generation, registration and request sending
            lock (this._resetPressureHoldTimeoutSequence) {
                // generate new sequence number
                byte funcSequenceNum = this._resetPressureHoldTimeoutSequence.GetAndIncrement();

                // register the WaitHandle
                this._resetPressureHoldTimeoutWaitHandle.Reset(funcSequenceNum);

                // send request using specified sequence number
                this.SendTwoWayRequest(funcSequenceNum, request);

                SyncWait(
                    this._resetPressureHoldTimeoutWaitHandle, 
                    (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ResetPressureHoldTimeoutResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception) {
                    this._resetPressureHoldTimeoutWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._resetPressureHoldTimeoutWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception error) {
                this._resetPressureHoldTimeoutWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(error, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public State GetCurrentState() {
            return this.GetCurrentState(null);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public State GetCurrentState(int? millisecondsTimeout) {
            IRpcMessage request = CreateTwoWayRequest(0x04, 14);

            // lock around sequence number generation, registration and request sending
            lock (this._getCurrentStateSequence) {
                // generate new sequence number
                byte funcSequenceNum = this._getCurrentStateSequence.GetAndIncrement();

                // register the WaitHandle
                this._getCurrentStateWaitHandle.Reset(funcSequenceNum);

                // send request using specified sequence number
                this.SendTwoWayRequest(funcSequenceNum, request);

                return SyncWait(
                    this._getCurrentStateWaitHandle, 
                    (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentStateResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception) {
                    this._getCurrentStateWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    State result = reader.ReadEnum<State>();
                    this._getCurrentStateWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception error) {
                this._getCurrentStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(error, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 GetPressureHoldDuration() {
            return this.GetPressureHoldDuration(null);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 GetPressureHoldDuration(int? millisecondsTimeout) {
            IRpcMessage request = CreateTwoWayRequest(0x05, 14);

            // lock around sequence number generation, registration and request sending
            lock (this._getPressureHoldDurationSequence) {
                // generate new sequence number
                byte funcSequenceNum = this._getPressureHoldDurationSequence.GetAndIncrement();

                // register the WaitHandle
                this._getPressureHoldDurationWaitHandle.Reset(funcSequenceNum);

                // send request using specified sequence number
                this.SendTwoWayRequest(funcSequenceNum, request);

                return SyncWait(
                    this._getPressureHoldDurationWaitHandle, 
                    (millisecondsTimeout.HasValue) ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetPressureHoldDurationResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception) {
                    this._getPressureHoldDurationWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    UInt16 result = reader.ReadUInt16();
                    this._getPressureHoldDurationWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch (Exception error) {
                this._getPressureHoldDurationWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(error, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId) {
            switch (exceptionId) {
                case PumpInvalidParamException.Id:
                    return new PumpInvalidParamException();

                case 1025:
                    return new PumpOperationRefusedException();

                default:
                    return CreateFrameworkException(exceptionId);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing) {
			if (!_disposed) {
				if (disposing) {
                    this._buildPressureWaitHandle.Dispose();
                    this._releasePressureWaitHandle.Dispose();
                    this._setPressureHoldDurationWaitHandle.Dispose();
                    this._resetPressureHoldTimeoutWaitHandle.Dispose();
                    this._getCurrentStateWaitHandle.Dispose();
                    this._getPressureHoldDurationWaitHandle.Dispose();
				}

                this._disposed = true;
			}

			// Call base dispose.
			base.Dispose(disposing);
        }
    }
}
