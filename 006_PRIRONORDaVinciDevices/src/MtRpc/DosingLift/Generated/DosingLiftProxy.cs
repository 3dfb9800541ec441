namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.MtRpc.Routing;
    using PRIRONOR.Spectra.MtRpc.Framework;
    using PRIRONOR.Spectra.MtRpc.Surrogates.System;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DosingLiftProxy : ProxyBase, IDosingLiftProxy {
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int DosingLiftMtu = 16;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short DosingLiftInterfaceId = ((short)(91));
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte DosingLiftInterfaceVersion = ((byte)(0));
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GoToPositionProcedureIndex = 0;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GoToPositionWithReducedVelocityProcedureIndex = 1;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentPositionProcedureIndex = 2;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetMaximumPositionProcedureIndex = 3;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DetectVialProcedureIndex = 4;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetVialDetectedPositionProcedureIndex = 5;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveProcedureIndex = 6;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelProcedureIndex = 7;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentStatusProcedureIndex = 8;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _goToPositionWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _goToPositionWithReducedVelocityWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<float> _getCurrentPositionWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<float> _getMaximumPositionWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _detectVialWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<float> _getVialDetectedPositionWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelWaitHandle;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<Status> _getCurrentStatusWaitHandle;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _goToPositionSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _goToPositionWithReducedVelocitySequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentPositionSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getMaximumPositionSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _detectVialSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getVialDetectedPositionSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentStatusSequence = new ByteSequence(0, 15);
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingLiftProxy(byte targetNodeId) : 
                base(targetNodeId, DosingLiftInterfaceId, DosingLiftInterfaceVersion) {
            this._goToPositionWaitHandle = new ResultWaitHandle<object>(this._goToPositionSequence.GetAndIncrement());
            this._goToPositionWithReducedVelocityWaitHandle = new ResultWaitHandle<object>(this._goToPositionWithReducedVelocitySequence.GetAndIncrement());
            this._getCurrentPositionWaitHandle = new ResultWaitHandle<float>(this._getCurrentPositionSequence.GetAndIncrement());
            this._getMaximumPositionWaitHandle = new ResultWaitHandle<float>(this._getMaximumPositionSequence.GetAndIncrement());
            this._detectVialWaitHandle = new ResultWaitHandle<object>(this._detectVialSequence.GetAndIncrement());
            this._getVialDetectedPositionWaitHandle = new ResultWaitHandle<float>(this._getVialDetectedPositionSequence.GetAndIncrement());
            this._moveWaitHandle = new ResultWaitHandle<object>(this._moveSequence.GetAndIncrement());
            this._cancelWaitHandle = new ResultWaitHandle<object>(this._cancelSequence.GetAndIncrement());
            this._getCurrentStatusWaitHandle = new ResultWaitHandle<Status>(this._getCurrentStatusSequence.GetAndIncrement());
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingLiftProxy(IRpcDispatcher dispatcher) : 
                this(((byte)(0)), dispatcher) {
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingLiftProxy(byte targetNodeId, IRpcDispatcher dispatcher) : 
                base(targetNodeId, DosingLiftInterfaceId, DosingLiftInterfaceVersion, dispatcher) {
            this._goToPositionWaitHandle = new ResultWaitHandle<object>(this._goToPositionSequence.GetAndIncrement());
            this._goToPositionWithReducedVelocityWaitHandle = new ResultWaitHandle<object>(this._goToPositionWithReducedVelocitySequence.GetAndIncrement());
            this._getCurrentPositionWaitHandle = new ResultWaitHandle<float>(this._getCurrentPositionSequence.GetAndIncrement());
            this._getMaximumPositionWaitHandle = new ResultWaitHandle<float>(this._getMaximumPositionSequence.GetAndIncrement());
            this._detectVialWaitHandle = new ResultWaitHandle<object>(this._detectVialSequence.GetAndIncrement());
            this._getVialDetectedPositionWaitHandle = new ResultWaitHandle<float>(this._getVialDetectedPositionSequence.GetAndIncrement());
            this._moveWaitHandle = new ResultWaitHandle<object>(this._moveSequence.GetAndIncrement());
            this._cancelWaitHandle = new ResultWaitHandle<object>(this._cancelSequence.GetAndIncrement());
            this._getCurrentStatusWaitHandle = new ResultWaitHandle<Status>(this._getCurrentStatusSequence.GetAndIncrement());
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions {
            get {
                return new ResponseHandlerDefinition[] {
                        new ResponseHandlerDefinition(0, new ResponseHandler(this.GoToPositionResponseHandler)),
                        new ResponseHandlerDefinition(1, new ResponseHandler(this.GoToPositionWithReducedVelocityResponseHandler)),
                        new ResponseHandlerDefinition(2, new ResponseHandler(this.GetCurrentPositionResponseHandler)),
                        new ResponseHandlerDefinition(3, new ResponseHandler(this.GetMaximumPositionResponseHandler)),
                        new ResponseHandlerDefinition(4, new ResponseHandler(this.DetectVialResponseHandler)),
                        new ResponseHandlerDefinition(5, new ResponseHandler(this.GetVialDetectedPositionResponseHandler)),
                        new ResponseHandlerDefinition(6, new ResponseHandler(this.MoveResponseHandler)),
                        new ResponseHandlerDefinition(7, new ResponseHandler(this.CancelResponseHandler)),
                        new ResponseHandlerDefinition(8, new ResponseHandler(this.GetCurrentStatusResponseHandler))};
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GoToPosition(float position) {
            this.GoToPosition(position, default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GoToPosition(float position, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GoToPositionProcedureIndex, DosingLiftMtu);
            SerializerWriter argsWriter = new SerializerWriter(request.Arguments);
            argsWriter.Write(position);
            lock (this._goToPositionSequence) {
                byte sequenceNumber = this._goToPositionSequence.GetAndIncrement();
                this._goToPositionWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._goToPositionWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GoToPositionResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._goToPositionWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    this._goToPositionWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex) {
                this._goToPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GoToPositionWithReducedVelocity(float position) {
            this.GoToPositionWithReducedVelocity(position, default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GoToPositionWithReducedVelocity(float position, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GoToPositionWithReducedVelocityProcedureIndex, DosingLiftMtu);
            SerializerWriter argsWriter = new SerializerWriter(request.Arguments);
            argsWriter.Write(position);
            lock (this._goToPositionWithReducedVelocitySequence) {
                byte sequenceNumber = this._goToPositionWithReducedVelocitySequence.GetAndIncrement();
                this._goToPositionWithReducedVelocityWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._goToPositionWithReducedVelocityWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GoToPositionWithReducedVelocityResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._goToPositionWithReducedVelocityWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    this._goToPositionWithReducedVelocityWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex) {
                this._goToPositionWithReducedVelocityWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetCurrentPosition() {
            return this.GetCurrentPosition(default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetCurrentPosition(int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetCurrentPositionProcedureIndex, DosingLiftMtu);
            lock (this._getCurrentPositionSequence) {
                byte sequenceNumber = this._getCurrentPositionSequence.GetAndIncrement();
                this._getCurrentPositionWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                float result = SyncWait(this._getCurrentPositionWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
                return result;
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentPositionResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._getCurrentPositionWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    float retVal = argsReader.ReadFloat32();
                    this._getCurrentPositionWaitHandle.SetResult(message.SequenceNumber, retVal);
                }
            }
            catch (Exception ex) {
                this._getCurrentPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetMaximumPosition() {
            return this.GetMaximumPosition(default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetMaximumPosition(int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetMaximumPositionProcedureIndex, DosingLiftMtu);
            lock (this._getMaximumPositionSequence) {
                byte sequenceNumber = this._getMaximumPositionSequence.GetAndIncrement();
                this._getMaximumPositionWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                float result = SyncWait(this._getMaximumPositionWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
                return result;
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetMaximumPositionResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._getMaximumPositionWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    float retVal = argsReader.ReadFloat32();
                    this._getMaximumPositionWaitHandle.SetResult(message.SequenceNumber, retVal);
                }
            }
            catch (Exception ex) {
                this._getMaximumPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DetectVial() {
            this.DetectVial(default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DetectVial(int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(DetectVialProcedureIndex, ((((16 - 2) - 3) - 0)));
            lock (this._detectVialSequence) {
                byte sequenceNumber = this._detectVialSequence.GetAndIncrement();
                this._detectVialWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._detectVialWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DetectVialResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._detectVialWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    this._detectVialWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex) {
                this._detectVialWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetVialDetectedPosition() {
            return this.GetVialDetectedPosition(default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float GetVialDetectedPosition(int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetVialDetectedPositionProcedureIndex, DosingLiftMtu);
            lock (this._getVialDetectedPositionSequence) {
                byte sequenceNumber = this._getVialDetectedPositionSequence.GetAndIncrement();
                this._getVialDetectedPositionWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                float result = SyncWait(this._getVialDetectedPositionWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
                return result;
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetVialDetectedPositionResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._getVialDetectedPositionWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    float retVal = argsReader.ReadFloat32();
                    this._getVialDetectedPositionWaitHandle.SetResult(message.SequenceNumber, retVal);
                }
            }
            catch (Exception ex) {
                this._getVialDetectedPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Move(float distance) {
            this.Move(distance, default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Move(float distance, int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(MoveProcedureIndex, DosingLiftMtu);
            SerializerWriter argsWriter = new SerializerWriter(request.Arguments);
            argsWriter.Write(distance);
            lock (this._moveSequence) {
                byte sequenceNumber = this._moveSequence.GetAndIncrement();
                this._moveWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._moveWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._moveWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    this._moveWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex) {
                this._moveWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Cancel() {
            this.Cancel(default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Cancel(int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(CancelProcedureIndex, ((((16 - 2) - 3) - 0)));
            lock (this._cancelSequence) {
                byte sequenceNumber = this._cancelSequence.GetAndIncrement();
                this._cancelWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                SyncWait(this._cancelWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._cancelWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    this._cancelWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex) {
                this._cancelWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Status GetCurrentStatus() {
            return this.GetCurrentStatus(default(int?));
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Status GetCurrentStatus(int? millisecondsTimeout) {
            IRpcMessage request = this.CreateTwoWayRequest(GetCurrentStatusProcedureIndex, ((16 - 2)));
            lock (this._getCurrentStatusSequence) {
                byte sequenceNumber = this._getCurrentStatusSequence.GetAndIncrement();
                this._getCurrentStatusWaitHandle.Reset(sequenceNumber);
                this.SendTwoWayRequest(sequenceNumber, request);
                Status result = SyncWait(this._getCurrentStatusWaitHandle, ((millisecondsTimeout.HasValue ? millisecondsTimeout.Value : DefaultTimeout)));
                return result;
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentStatusResponseHandler(IRpcMessage message) {
            try {
                SerializerReader argsReader = new SerializerReader(message.Arguments);
                if ((message.MessageType == RpcMessageType.Exception)) {
                    short exceptionId = argsReader.ReadInt16();
                    this._getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                }
                else {
                    PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated.Status retVal = argsReader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated.Status>();
                    this._getCurrentStatusWaitHandle.SetResult(message.SequenceNumber, retVal);
                }
            }
            catch (Exception ex) {
                this._getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId) {
            short localExceptionId = exceptionId;
            switch (localExceptionId) {
                case 1025:
                    return new DosingLiftInvalidParamException();
                case 1026:
                    return new DosingLiftOperationRefusedException();
                case 1027:
                    return new DosingLiftNoVialDetectedException();
                case 1028:
                    return new DosingLiftInitializationErrorException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing) {
            if (!this._disposed) {
                if (disposing) {
                    this._goToPositionWaitHandle.Dispose();
                    this._goToPositionWithReducedVelocityWaitHandle.Dispose();
                    this._getCurrentPositionWaitHandle.Dispose();
                    this._getMaximumPositionWaitHandle.Dispose();
                    this._detectVialWaitHandle.Dispose();
                    this._getVialDetectedPositionWaitHandle.Dispose();
                    this._moveWaitHandle.Dispose();
                    this._cancelWaitHandle.Dispose();
                    this._getCurrentStatusWaitHandle.Dispose();
                }
                this._disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
