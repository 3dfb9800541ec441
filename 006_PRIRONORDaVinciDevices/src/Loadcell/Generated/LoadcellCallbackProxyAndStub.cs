namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated {
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Applications;
    using PRIRONOR.DaVinci.Devices.MtRpc.Configuration;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceConfiguration;
    using PRIRONOR.DaVinci.Devices.MtRpc.Display;
    using PRIRONOR.DaVinci.Devices.MtRpc.Printing;
    using PRIRONOR.DaVinci.Devices.MtRpc.Scale;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    
    public class LoadcellCallbackProxy : ProxyBase, ILoadcellCallbackProxy {
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LoadcellCallbackMtu = 231;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LoadcellCallbackInterfaceId = 12;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LoadcellCallbackInterfaceVersion = 0;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnHostWeightUpdateProcedureIndex = 0;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnMainWeightUpdateProcedureIndex = 1;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnWeighingDisplayWeightUpdateProcedureIndex = 2;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnStatusUpdateProcedureIndex = 3;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnMainResultProcedureIndex = 4;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnHostResultProcedureIndex = 5;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnFactTriggeredProcedureIndex = 6;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnAdjustmentResultProcedureIndex = 7;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnRequestServiceModeProcedureIndex = 8;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnBalanceWeightStateUpdateProcedureIndex = 9;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnAdjustmentStateMachineStateUpdateProcedureIndex = 10;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnMeanValueResultProcedureIndex = 11;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnIntervalWeighingSampleProcedureIndex = 12;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellCallbackProxy(byte targetNodeId) : 
                base(targetNodeId, 12, 0) {
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellCallbackProxy(IRpcDispatcher dispatcher) : 
                this(((byte)(0)), dispatcher) {
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher) : 
                base(targetNodeId, 12, 0, dispatcher) {
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override sealed IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions {
            get {
                ResponseHandlerDefinition[] definitions = new ResponseHandlerDefinition[0];
                return definitions;
            }
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnHostWeightUpdate(NetWeightSample hostWeight) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(0)), 50);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(hostWeight);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnMainWeightUpdate(FullWeightSample displayWeight, NetWeightSample infoWeight, CurrentWeightSampleWithoutUnit weightInGram) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(1)), 170);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(displayWeight);
            serializer.Write(infoWeight);
            serializer.Write(weightInGram);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnWeighingDisplayWeightUpdate(NetWeightSample weighingDisplayWeight, TareStatus tareStatus, string netWeightValue) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(2)), 68);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(weighingDisplayWeight);
            serializer.Write(tareStatus);
            serializer.Write(netWeightValue, OnIntervalWeighingSampleProcedureIndex);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnStatusUpdate(OperatingState operatingState, AdjustmentState adjustmentState) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(3)), 17);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(operatingState);
            serializer.Write(adjustmentState);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnMainResult(MainResult newResult) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(4)), 231);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(newResult);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnHostResult(HostResult newResult) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(5)), 145);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(newResult);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnFactTriggered(FactTriggerType triggerType) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(6)), 14);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(triggerType);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnAdjustmentResult(AdjustmentResult result) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(7)), 26);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(result);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnRequestServiceMode() {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(8)), 11);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnBalanceWeightStateUpdate(BalanceWeightState weightState) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(9)), 14);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(weightState);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnAdjustmentStateMachineStateUpdate(AdjustmentStateMachineState adjustmentStateMachineState) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(10)), 14);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(adjustmentStateMachineState);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnMeanValueResult(MainResult newResult) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(11)), 231);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(newResult);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnIntervalWeighingSample(IntervalWeighingSample sample) {
            IRpcMessage message = base.CreateOneWayRequest(((byte)(12)), 59);
            SerializerWriter serializer = new SerializerWriter(message.Arguments);
            serializer.Write(sample);
            base.SendOneWayRequest(message);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId) {
            return ProxyBase.CreateFrameworkException(exceptionId);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing) {
            if (! this._disposed) {
                this._disposed = true;
            }
            base.Dispose(disposing);
        }
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LoadcellCallbackStub : StubBase<ILoadcellCallbackServer>, ILoadcellCallbackStub {
        
        public const int LoadcellCallbackMtu = 231;
        
        public const short LoadcellCallbackInterfaceId = 12;
        
        public const byte LoadcellCallbackInterfaceVersion = 0;
        
        private const byte OnHostWeightUpdateProcedureIndex = 0;
        
        private const byte OnMainWeightUpdateProcedureIndex = 1;
        
        private const byte OnWeighingDisplayWeightUpdateProcedureIndex = 2;
        
        private const byte OnStatusUpdateProcedureIndex = 3;
        
        private const byte OnMainResultProcedureIndex = 4;
        
        private const byte OnHostResultProcedureIndex = 5;
        
        private const byte OnFactTriggeredProcedureIndex = 6;
        
        private const byte OnAdjustmentResultProcedureIndex = 7;
        
        private const byte OnRequestServiceModeProcedureIndex = 8;
        
        private const byte OnBalanceWeightStateUpdateProcedureIndex = 9;
        
        private const byte OnAdjustmentStateMachineStateUpdateProcedureIndex = 10;
        
        private const byte OnMeanValueResultProcedureIndex = 11;
        
        private const byte OnIntervalWeighingSampleProcedureIndex = 12;
        
        public LoadcellCallbackStub(ILoadcellCallbackServer target) : 
                base(12, 0, target) {
        }
        
        public LoadcellCallbackStub(ILoadcellCallbackServer target, IRpcDispatcher dispatcher) : 
                base(12, 0, target, dispatcher) {
        }
        
        public LoadcellCallbackStub() : 
                base(12, 0) {
        }
        
        public override sealed IEnumerable<RequestHandlerDefinition<ILoadcellCallbackServer>> RequestHandlerDefinitions {
            get {
                RequestHandlerDefinition<ILoadcellCallbackServer>[] definitions = new RequestHandlerDefinition<ILoadcellCallbackServer>[] {
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnHostWeightUpdateProcedureIndex, false, 50, this.OnHostWeightUpdate),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnMainWeightUpdateProcedureIndex, false, 170, this.OnMainWeightUpdate),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnWeighingDisplayWeightUpdateProcedureIndex, false, 68, this.OnWeighingDisplayWeightUpdate),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnStatusUpdateProcedureIndex, false, 17, this.OnStatusUpdate),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnMainResultProcedureIndex, false, 231, this.OnMainResult),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnHostResultProcedureIndex, false, 145, this.OnHostResult),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnFactTriggeredProcedureIndex, false, 14, this.OnFactTriggered),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnAdjustmentResultProcedureIndex, false, 26, this.OnAdjustmentResult),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnRequestServiceModeProcedureIndex, false, 11, this.OnRequestServiceMode),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnBalanceWeightStateUpdateProcedureIndex, false, 14, this.OnBalanceWeightStateUpdate),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnAdjustmentStateMachineStateUpdateProcedureIndex, false, 14, this.OnAdjustmentStateMachineStateUpdate),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnMeanValueResultProcedureIndex, false, 231, this.OnMeanValueResult),
                        new RequestHandlerDefinition<ILoadcellCallbackServer>(OnIntervalWeighingSampleProcedureIndex, false, 59, this.OnIntervalWeighingSample)};
                return definitions;
            }
        }
        
        private void OnHostWeightUpdate(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            NetWeightSample loc_hostWeight;
            loc_hostWeight = deserializer.Read<NetWeightSample>();
            target.OnHostWeightUpdate(loc_hostWeight);
        }
        
        private void OnMainWeightUpdate(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            FullWeightSample loc_displayWeight;
            loc_displayWeight = deserializer.Read<FullWeightSample>();
            NetWeightSample loc_infoWeight;
            loc_infoWeight = deserializer.Read<NetWeightSample>();
            CurrentWeightSampleWithoutUnit loc_weightInGram;
            loc_weightInGram = deserializer.Read<CurrentWeightSampleWithoutUnit>();
            target.OnMainWeightUpdate(loc_displayWeight, loc_infoWeight, loc_weightInGram);
        }
        
        private void OnWeighingDisplayWeightUpdate(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            NetWeightSample loc_weighingDisplayWeight;
            loc_weighingDisplayWeight = deserializer.Read<NetWeightSample>();
            TareStatus loc_tareStatus;
            loc_tareStatus = deserializer.ReadEnum<TareStatus>();
            string loc_netWeightValue;
            loc_netWeightValue = deserializer.ReadString();
            target.OnWeighingDisplayWeightUpdate(loc_weighingDisplayWeight, loc_tareStatus, loc_netWeightValue);
        }
        
        private void OnStatusUpdate(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            OperatingState loc_operatingState;
            loc_operatingState = deserializer.ReadEnum<OperatingState>();
            AdjustmentState loc_adjustmentState;
            loc_adjustmentState = deserializer.ReadEnum<AdjustmentState>();
            target.OnStatusUpdate(loc_operatingState, loc_adjustmentState);
        }
        
        private void OnMainResult(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            MainResult loc_newResult;
            loc_newResult = deserializer.Read<MainResult>();
            target.OnMainResult(loc_newResult);
        }
        
        private void OnHostResult(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            HostResult loc_newResult;
            loc_newResult = deserializer.Read<HostResult>();
            target.OnHostResult(loc_newResult);
        }
        
        private void OnFactTriggered(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            FactTriggerType loc_triggerType;
            loc_triggerType = deserializer.ReadEnum<FactTriggerType>();
            target.OnFactTriggered(loc_triggerType);
        }
        
        private void OnAdjustmentResult(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            AdjustmentResult loc_result;
            loc_result = deserializer.Read<AdjustmentResult>();
            target.OnAdjustmentResult(loc_result);
        }
        
        private void OnRequestServiceMode(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            target.OnRequestServiceMode();
        }
        
        private void OnBalanceWeightStateUpdate(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            BalanceWeightState loc_weightState;
            loc_weightState = deserializer.ReadEnum<BalanceWeightState>();
            target.OnBalanceWeightStateUpdate(loc_weightState);
        }
        
        private void OnAdjustmentStateMachineStateUpdate(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            AdjustmentStateMachineState loc_adjustmentStateMachineState;
            loc_adjustmentStateMachineState = deserializer.ReadEnum<AdjustmentStateMachineState>();
            target.OnAdjustmentStateMachineStateUpdate(loc_adjustmentStateMachineState);
        }
        
        private void OnMeanValueResult(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            MainResult loc_newResult;
            loc_newResult = deserializer.Read<MainResult>();
            target.OnMeanValueResult(loc_newResult);
        }
        
        private void OnIntervalWeighingSample(ILoadcellCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader deserializer = new SerializerReader(arguments);
            IntervalWeighingSample loc_sample;
            loc_sample = deserializer.Read<IntervalWeighingSample>();
            target.OnIntervalWeighingSample(loc_sample);
        }
    }
}
