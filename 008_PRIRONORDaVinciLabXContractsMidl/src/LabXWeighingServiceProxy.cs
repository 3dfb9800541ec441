namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// The implementation of proxy for the LabXWeighingService interface.
    /// </summary>
    public class LabXWeighingServiceProxy : ProxyBase, ILabXWeighingServiceProxy {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXWeighingServiceMtu = 281204835;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXWeighingServiceInterfaceId = 5;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LabXWeighingServiceInterfaceVersion = 0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetWeightMeasurementProcedureIndex = 0;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DetectWeightProcedureIndex = 1;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DoZeroProcedureIndex = 2;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DoTareProcedureIndex = 3;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetTareProcedureIndex = 4;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetTareProcedureIndex = 5;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int PerformTestProcedureIndex = 6;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetTestWeightsProcedureIndex = 7;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetTestWeightProcedureIndex = 8;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetFilteredDynamicWeightProcedureIndex = 9;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetTimedDynamicWeightProcedureIndex = 10;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int PerformAdjustmentProcedureIndex = 11;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartIntervalWeighingProcedureIndex = 12;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _getWeightMeasurementWaitHandle;

        /// <summary>
        /// Creates new instance of LabXWeighingServiceProxy class.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXWeighingServiceProxy(byte targetNodeId)
        : base(targetNodeId, LabXWeighingServiceInterfaceId, LabXWeighingServiceInterfaceVersion) {
            this._getWeightMeasurementWaitHandle = new ResultWaitHandle<object>(this._getWeightMeasurementSequence.GetAndIncrement());
            this._detectWeightWaitHandle = new ResultWaitHandle<object>(this._detectWeightSequence.GetAndIncrement());
            this._doZeroWaitHandle = new ResultWaitHandle<object>(this._doZeroSequence.GetAndIncrement());
            this._doTareWaitHandle = new ResultWaitHandle<object>(this._doTareSequence.GetAndIncrement());
            this._setTareWaitHandle = new ResultWaitHandle<object>(this._setTareSequence.GetAndIncrement());
            this._getTareWaitHandle = new ResultWaitHandle<GetTareReply>(this._getTareSequence.GetAndIncrement());
            this._performTestWaitHandle = new ResultWaitHandle<object>(this._performTestSequence.GetAndIncrement());
            this._setTestWeightsWaitHandle = new ResultWaitHandle<object>(this._setTestWeightsSequence.GetAndIncrement());
            this._setTestWeightWaitHandle = new ResultWaitHandle<object>(this._setTestWeightSequence.GetAndIncrement());
            this._getFilteredDynamicWeightWaitHandle = new ResultWaitHandle<object>(this._getFilteredDynamicWeightSequence.GetAndIncrement());
            this._getTimedDynamicWeightWaitHandle = new ResultWaitHandle<object>(this._getTimedDynamicWeightSequence.GetAndIncrement());
            this._performAdjustmentWaitHandle = new ResultWaitHandle<object>(this._performAdjustmentSequence.GetAndIncrement());
            this._startIntervalWeighingWaitHandle = new ResultWaitHandle<object>(this._startIntervalWeighingSequence.GetAndIncrement());
        }
        
        /// <summary>
        /// Creates new instance of LabXWeighingServiceProxy class.
        /// </summary>
        /// <param name="dispatcher">RpcMessage dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXWeighingServiceProxy(IRpcDispatcher dispatcher)
        : this(0, dispatcher) {
        }
        
        /// <summary>
        /// Creates new instance of LabXWeighingServiceProxy class.
        /// </summary>
        /// <param name="targetNodeId">Id of target node.</param>
        /// <param name="dispatcher">RpcMessage dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXWeighingServiceProxy(byte targetNodeId, IRpcDispatcher dispatcher)
        : base(targetNodeId, LabXWeighingServiceInterfaceId, LabXWeighingServiceInterfaceVersion, dispatcher) {
            this._getWeightMeasurementWaitHandle = new ResultWaitHandle<object>(this._getWeightMeasurementSequence.GetAndIncrement());
            this._detectWeightWaitHandle = new ResultWaitHandle<object>(this._detectWeightSequence.GetAndIncrement());
            this._doZeroWaitHandle = new ResultWaitHandle<object>(this._doZeroSequence.GetAndIncrement());
            this._doTareWaitHandle = new ResultWaitHandle<object>(this._doTareSequence.GetAndIncrement());
            this._setTareWaitHandle = new ResultWaitHandle<object>(this._setTareSequence.GetAndIncrement());
            this._getTareWaitHandle = new ResultWaitHandle<GetTareReply>(this._getTareSequence.GetAndIncrement());
            this._performTestWaitHandle = new ResultWaitHandle<object>(this._performTestSequence.GetAndIncrement());
            this._setTestWeightsWaitHandle = new ResultWaitHandle<object>(this._setTestWeightsSequence.GetAndIncrement());
            this._setTestWeightWaitHandle = new ResultWaitHandle<object>(this._setTestWeightSequence.GetAndIncrement());
            this._getFilteredDynamicWeightWaitHandle = new ResultWaitHandle<object>(this._getFilteredDynamicWeightSequence.GetAndIncrement());
            this._getTimedDynamicWeightWaitHandle = new ResultWaitHandle<object>(this._getTimedDynamicWeightSequence.GetAndIncrement());
            this._performAdjustmentWaitHandle = new ResultWaitHandle<object>(this._performAdjustmentSequence.GetAndIncrement());
            this._startIntervalWeighingWaitHandle = new ResultWaitHandle<object>(this._startIntervalWeighingSequence.GetAndIncrement());
        }

        /// <summary>
        /// Gets collection if response handler definitions.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions {
            get {
                return new[] {
                    new ResponseHandlerDefinition((byte)GetWeightMeasurementProcedureIndex, this.GetWeightMeasurementResponseHandler),
                    new ResponseHandlerDefinition((byte)DetectWeightProcedureIndex, this.DetectWeightResponseHandler),
                    new ResponseHandlerDefinition((byte)DoZeroProcedureIndex, this.DoZeroResponseHandler),
                    new ResponseHandlerDefinition((byte)DoTareProcedureIndex, this.DoTareResponseHandler),
                    new ResponseHandlerDefinition((byte)SetTareProcedureIndex, this.SetTareResponseHandler),
                    new ResponseHandlerDefinition((byte)GetTareProcedureIndex, this.GetTareResponseHandler),
                    new ResponseHandlerDefinition((byte)PerformTestProcedureIndex, this.PerformTestResponseHandler),
                    new ResponseHandlerDefinition((byte)SetTestWeightsProcedureIndex, this.SetTestWeightsResponseHandler),
                    new ResponseHandlerDefinition((byte)SetTestWeightProcedureIndex, this.SetTestWeightResponseHandler),
                    new ResponseHandlerDefinition((byte)GetFilteredDynamicWeightProcedureIndex, this.GetFilteredDynamicWeightResponseHandler),
                    new ResponseHandlerDefinition((byte)GetTimedDynamicWeightProcedureIndex, this.GetTimedDynamicWeightResponseHandler),
                    new ResponseHandlerDefinition((byte)PerformAdjustmentProcedureIndex, this.PerformAdjustmentResponseHandler),
                    new ResponseHandlerDefinition((byte)StartIntervalWeighingProcedureIndex, this.StartIntervalWeighingResponseHandler),
                };
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _detectWeightWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _doZeroWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _doTareWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setTareWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<GetTareReply> _getTareWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _performTestWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setTestWeightsWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setTestWeightWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _getFilteredDynamicWeightWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _getTimedDynamicWeightWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _performAdjustmentWaitHandle;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startIntervalWeighingWaitHandle;
        
        /// <summary>
        /// Gets weight measurement.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetWeightMeasurement(GetWeightMeasurementRequest parameters) {
            this.GetWeightMeasurement(parameters, null);
        }

        /// <summary>
        /// Gets weight measurement.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetWeightMeasurement(GetWeightMeasurementRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetWeightMeasurementProcedureIndex, 15);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._getWeightMeasurementSequence) {
                sequenceNumber = this._getWeightMeasurementSequence.GetAndIncrement();
                this._getWeightMeasurementWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._getWeightMeasurementWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getWeightMeasurementSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetWeightMeasurementResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._getWeightMeasurementWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._getWeightMeasurementWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._getWeightMeasurementWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Detect weight.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DetectWeight(DetectWeightRequest parameters) {
            this.DetectWeight(parameters, null);
        }

        /// <summary>
        /// Detect weight.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DetectWeight(DetectWeightRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(DetectWeightProcedureIndex, 44);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._detectWeightSequence) {
                sequenceNumber = this._detectWeightSequence.GetAndIncrement();
                this._detectWeightWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._detectWeightWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _detectWeightSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DetectWeightResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._detectWeightWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._detectWeightWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._detectWeightWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Do zero action of the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DoZero(DoZeroRequest parameters) {
            this.DoZero(parameters, null);
        }

        /// <summary>
        /// Do zero action of the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DoZero(DoZeroRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(DoZeroProcedureIndex, 15);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._doZeroSequence) {
                sequenceNumber = this._doZeroSequence.GetAndIncrement();
                this._doZeroWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._doZeroWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _doZeroSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DoZeroResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._doZeroWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._doZeroWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._doZeroWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Do tare action of the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DoTare(DoTareRequest parameters) {
            this.DoTare(parameters, null);
        }

        /// <summary>
        /// Do tare action of the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DoTare(DoTareRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(DoTareProcedureIndex, 15);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._doTareSequence) {
                sequenceNumber = this._doTareSequence.GetAndIncrement();
                this._doTareWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._doTareWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _doTareSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DoTareResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._doTareWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._doTareWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._doTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Set Tare value.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTare(SetTareRequest parameters) {
            this.SetTare(parameters, null);
        }

        /// <summary>
        /// Set Tare value.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTare(SetTareRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(SetTareProcedureIndex, 39);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._setTareSequence) {
                sequenceNumber = this._setTareSequence.GetAndIncrement();
                this._setTareWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._setTareWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setTareSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetTareResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._setTareWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._setTareWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._setTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Get Tare value.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetTareReply GetTare() {
            return this.GetTare(null);
        }

        /// <summary>
        /// Get Tare value.
        /// </summary>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        /// <returns>The value of GetTareReply.</returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetTareReply GetTare(int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetTareProcedureIndex, 110);
            byte sequenceNumber;
            lock (this._getTareSequence) {
                sequenceNumber = this._getTareSequence.GetAndIncrement();
                this._getTareWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                return SyncWait(this._getTareWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getTareSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetTareResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._getTareWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    GetTareReply result = reader.Read<GetTareReply>();
                    this._getTareWaitHandle.SetResult(message.SequenceNumber, result);
                }
            }
            catch(Exception ex) {
                this._getTareWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Perform test on the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PerformTest(PerformTestRequest parameters) {
            this.PerformTest(parameters, null);
        }

        /// <summary>
        /// Perform test on the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PerformTest(PerformTestRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(PerformTestProcedureIndex, 13640);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._performTestSequence) {
                sequenceNumber = this._performTestSequence.GetAndIncrement();
                this._performTestWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._performTestWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _performTestSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void PerformTestResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._performTestWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._performTestWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._performTestWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Set weights for testing the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTestWeights(SetTestWeightsRequest parameters) {
            this.SetTestWeights(parameters, null);
        }

        /// <summary>
        /// Set weights for testing the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTestWeights(SetTestWeightsRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(SetTestWeightsProcedureIndex, LabXWeighingServiceMtu);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._setTestWeightsSequence) {
                sequenceNumber = this._setTestWeightsSequence.GetAndIncrement();
                this._setTestWeightsWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._setTestWeightsWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setTestWeightsSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetTestWeightsResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._setTestWeightsWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._setTestWeightsWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._setTestWeightsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Set weight for testing the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTestWeight(SetTestWeightRequest parameters) {
            this.SetTestWeight(parameters, null);
        }

        /// <summary>
        /// Set weight for testing the scale.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetTestWeight(SetTestWeightRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(SetTestWeightProcedureIndex, 1102778);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._setTestWeightSequence) {
                sequenceNumber = this._setTestWeightSequence.GetAndIncrement();
                this._setTestWeightWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._setTestWeightWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setTestWeightSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetTestWeightResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._setTestWeightWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._setTestWeightWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._setTestWeightWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Get weight measurement.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetFilteredDynamicWeight(GetFilteredDynamicWeightRequest parameters) {
            this.GetFilteredDynamicWeight(parameters, null);
        }

        /// <summary>
        /// Get weight measurement.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetFilteredDynamicWeight(GetFilteredDynamicWeightRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetFilteredDynamicWeightProcedureIndex, 18);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._getFilteredDynamicWeightSequence) {
                sequenceNumber = this._getFilteredDynamicWeightSequence.GetAndIncrement();
                this._getFilteredDynamicWeightWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._getFilteredDynamicWeightWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getFilteredDynamicWeightSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetFilteredDynamicWeightResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._getFilteredDynamicWeightWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._getFilteredDynamicWeightWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._getFilteredDynamicWeightWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Get timed dynamic weight.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetTimedDynamicWeight(GetTimedDynamicWeightRequest parameters) {
            this.GetTimedDynamicWeight(parameters, null);
        }

        /// <summary>
        /// Get timed dynamic weight.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetTimedDynamicWeight(GetTimedDynamicWeightRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetTimedDynamicWeightProcedureIndex, 18);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._getTimedDynamicWeightSequence) {
                sequenceNumber = this._getTimedDynamicWeightSequence.GetAndIncrement();
                this._getTimedDynamicWeightWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._getTimedDynamicWeightWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getTimedDynamicWeightSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetTimedDynamicWeightResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._getTimedDynamicWeightWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._getTimedDynamicWeightWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._getTimedDynamicWeightWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Perform adjustment.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PerformAdjustment(PerformAdjustmentRequest parameters) {
            this.PerformAdjustment(parameters, null);
        }

        /// <summary>
        /// Perform adjustment.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PerformAdjustment(PerformAdjustmentRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(PerformAdjustmentProcedureIndex, 1084);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._performAdjustmentSequence) {
                sequenceNumber = this._performAdjustmentSequence.GetAndIncrement();
                this._performAdjustmentWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._performAdjustmentWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _performAdjustmentSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void PerformAdjustmentResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._performAdjustmentWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._performAdjustmentWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._performAdjustmentWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        /// <summary>
        /// Start interval weighing.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartIntervalWeighing(StartIntervalWeighingRequest parameters) {
            this.StartIntervalWeighing(parameters, null);
        }

        /// <summary>
        /// Start interval weighing.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        /// <param name="millisecondsTimeout">The number of milliseconds to wait for response message. You can use Timeout.Infinite(-1) to wait indefinitely.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartIntervalWeighing(StartIntervalWeighingRequest parameters, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(StartIntervalWeighingProcedureIndex, 90);
            SerializerWriter writer = new SerializerWriter(request.Arguments);
            writer.Write(parameters);
            byte sequenceNumber;
            lock (this._startIntervalWeighingSequence) {
                sequenceNumber = this._startIntervalWeighingSequence.GetAndIncrement();
                this._startIntervalWeighingWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._startIntervalWeighingWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startIntervalWeighingSequence = new ByteSequence(0, 15);
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartIntervalWeighingResponseHandler(IRpcMessage message) {
            try {
                SerializerReader reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception) {
                    this._startIntervalWeighingWaitHandle.SetException(message.SequenceNumber, this.CreateException(reader.ReadInt16()));
                }
                else {
                    this._startIntervalWeighingWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch(Exception ex) {
                this._startIntervalWeighingWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId) {
            switch (exceptionId) {
                case 10001: return new InstrumentNotImplementedException();
                case 10002: return new InstrumentArgumentException();
                case 10003: return new InstrumentInvalidOperationException();
                case 10004: return new InstrumentNotSupportedException();
                case 10100: return new InstrumentNoPublicKeyRegisteredException();
                case 10005: return new DeleteObjectOperationException();
                case 10006: return new UpdateObjectOperationException();
                case 10007: return new PlugAndPlayDeviceException();
            }
            return CreateFrameworkException(exceptionId);
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing) {
            if (!this._disposed) {
                if (disposing) {
                    this._getWeightMeasurementWaitHandle.Dispose();
                    this._detectWeightWaitHandle.Dispose();
                    this._doZeroWaitHandle.Dispose();
                    this._doTareWaitHandle.Dispose();
                    this._setTareWaitHandle.Dispose();
                    this._getTareWaitHandle.Dispose();
                    this._performTestWaitHandle.Dispose();
                    this._setTestWeightsWaitHandle.Dispose();
                    this._setTestWeightWaitHandle.Dispose();
                    this._getFilteredDynamicWeightWaitHandle.Dispose();
                    this._getTimedDynamicWeightWaitHandle.Dispose();
                    this._performAdjustmentWaitHandle.Dispose();
                    this._startIntervalWeighingWaitHandle.Dispose();
                }
                this._disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
