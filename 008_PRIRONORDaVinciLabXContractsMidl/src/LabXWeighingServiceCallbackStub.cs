namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXWeighingServiceCallbackStub : StubBase<ILabXWeighingServiceCallbackServer>, ILabXWeighingServiceCallbackStub, IStub<ILabXWeighingServiceCallbackServer>
    {
        
        public const Int32 LabXWeighingServiceCallbackMtu = 1104111;
        
        public const Int16 LabXWeighingServiceCallbackInterfaceId = 6;
        
        public const Byte LabXWeighingServiceCallbackInterfaceVersion = 0;
        
        private const Byte OnGetWeightMeasurementProcedureIndex = 0;

        private const Byte OnDetectWeightProcedureIndex = 1;

        private const Byte OnDoZeroProcedureIndex = 2;

        private const Byte OnDoTareProcedureIndex = 3;

        private const Byte OnGetTestWeightsForTestProcedureIndex = 4;

        private const Byte OnGetTestWeightDetailsProcedureIndex = 5;

        private const Byte OnTestResultCreatedProcedureIndex = 6;

        private const Byte OnTestFinishedProcedureIndex = 7;

        private const Byte OnPerformTestProcedureIndex = 8;

        private const Byte OnPerformAdjustmentProcedureIndex = 9;

        private const Byte OnGetTestWeightsForAdjustmentProcedureIndex = 10;

        private const Byte OnAdjustmentResultCreatedProcedureIndex = 11;

        private const Byte OnAdjustmentFinishedProcedureIndex = 12;

        private const Byte OnGetFilteredDynamicWeightProcedureIndex = 13;

        private const Byte OnGetTimedDynamicWeightProcedureIndex = 14;

        private const Byte OnStartIntervalWeighingProcedureIndex = 15;

        private const Byte OnIntervalDataProcedureIndex = 16;

        private const Byte OnIntervalWeighingStateChangedProcedureIndex = 17;
        
        public LabXWeighingServiceCallbackStub(ILabXWeighingServiceCallbackServer target) : 
                base(LabXWeighingServiceCallbackInterfaceId, LabXWeighingServiceCallbackInterfaceVersion, target)
        {
        }
        
        public LabXWeighingServiceCallbackStub(ILabXWeighingServiceCallbackServer target, IRpcDispatcher dispatcher) : 
                base(LabXWeighingServiceCallbackInterfaceId, LabXWeighingServiceCallbackInterfaceVersion, target, dispatcher)
        {
        }
        
        public LabXWeighingServiceCallbackStub() : 
                base(LabXWeighingServiceCallbackInterfaceId, LabXWeighingServiceCallbackInterfaceVersion)
        {
        }
        
        public sealed override IEnumerable<RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>[] {
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnGetWeightMeasurementProcedureIndex, false, 474, OnGetWeightMeasurement),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnDetectWeightProcedureIndex, false, 448, OnDetectWeight),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnDoZeroProcedureIndex, false, 447, OnDoZero),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnDoTareProcedureIndex, false, 447, OnDoTare),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnGetTestWeightsForTestProcedureIndex, false, 54, OnGetTestWeightsForTest),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnGetTestWeightDetailsProcedureIndex, false, 49, OnGetTestWeightDetails),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnTestResultCreatedProcedureIndex, false, 151871, OnTestResultCreated),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnTestFinishedProcedureIndex, false, 11, OnTestFinished),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnPerformTestProcedureIndex, false, 15, OnPerformTest),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnPerformAdjustmentProcedureIndex, false, 15, OnPerformAdjustment),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnGetTestWeightsForAdjustmentProcedureIndex, false, 11, OnGetTestWeightsForAdjustment),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnAdjustmentResultCreatedProcedureIndex, false, 1104111, OnAdjustmentResultCreated),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnAdjustmentFinishedProcedureIndex, false, 11, OnAdjustmentFinished),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnGetFilteredDynamicWeightProcedureIndex, false, 443, OnGetFilteredDynamicWeight),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnGetTimedDynamicWeightProcedureIndex, false, 443, OnGetTimedDynamicWeight),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnStartIntervalWeighingProcedureIndex, false, 110, OnStartIntervalWeighing),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnIntervalDataProcedureIndex, false, 5615, OnIntervalData),
                        new RequestHandlerDefinition<ILabXWeighingServiceCallbackServer>(OnIntervalWeighingStateChangedProcedureIndex, false, 16, OnIntervalWeighingStateChanged)};
            }
        }
        
        private void OnGetWeightMeasurement(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            GetWeightMeasurementAnswer v_answer = reader.Read<GetWeightMeasurementAnswer>();
            target.OnGetWeightMeasurement(v_answer);
        }
        
        private void OnDetectWeight(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            DetectWeightAnswer v_answer = reader.Read<DetectWeightAnswer>();
            target.OnDetectWeight(v_answer);
        }
        
        private void OnDoZero(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            DoZeroAnswer v_answer = reader.Read<DoZeroAnswer>();
            target.OnDoZero(v_answer);
        }
        
        private void OnDoTare(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            DoTareAnswer v_answer = reader.Read<DoTareAnswer>();
            target.OnDoTare(v_answer);
        }
        
        private void OnGetTestWeightsForTest(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            OnGetTestWeightsForTestNotification v_notification = reader.Read<OnGetTestWeightsForTestNotification>();
            target.OnGetTestWeightsForTest(v_notification);
        }
        
        private void OnGetTestWeightDetails(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            OnGetTestWeightDetailsNotification v_notification = reader.Read<OnGetTestWeightDetailsNotification>();
            target.OnGetTestWeightDetails(v_notification);
        }
        
        private void OnTestResultCreated(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            OnTestResultCreatedNotification v_notification = reader.Read<OnTestResultCreatedNotification>();
            target.OnTestResultCreated(v_notification);
        }
        
        private void OnTestFinished(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.OnTestFinished();
        }
        
        private void OnPerformTest(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            OnPerformTestNotification v_notification = reader.Read<OnPerformTestNotification>();
            target.OnPerformTest(v_notification);
        }
        
        private void OnPerformAdjustment(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            OnPerformAdjustmentNotification v_notification = reader.Read<OnPerformAdjustmentNotification>();
            target.OnPerformAdjustment(v_notification);
        }
        
        private void OnGetTestWeightsForAdjustment(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.OnGetTestWeightsForAdjustment();
        }
        
        private void OnAdjustmentResultCreated(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            OnAdjustmentResultCreatedNotification v_notification = reader.Read<OnAdjustmentResultCreatedNotification>();
            target.OnAdjustmentResultCreated(v_notification);
        }
        
        private void OnAdjustmentFinished(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.OnAdjustmentFinished();
        }
        
        private void OnGetFilteredDynamicWeight(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            GetFilteredDynamicWeightNotification v_notification = reader.Read<GetFilteredDynamicWeightNotification>();
            target.OnGetFilteredDynamicWeight(v_notification);
        }
        
        private void OnGetTimedDynamicWeight(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            GetTimedDynamicWeightNotification v_notification = reader.Read<GetTimedDynamicWeightNotification>();
            target.OnGetTimedDynamicWeight(v_notification);
        }
        
        private void OnStartIntervalWeighing(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            StartIntervalWeighingAnswer v_answer = reader.Read<StartIntervalWeighingAnswer>();
            target.OnStartIntervalWeighing(v_answer);
        }
        
        private void OnIntervalData(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            IntervalDataNotification v_notification = reader.Read<IntervalDataNotification>();
            target.OnIntervalData(v_notification);
        }
        
        private void OnIntervalWeighingStateChanged(ILabXWeighingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            IntervalWeighingNotification v_notification = reader.Read<IntervalWeighingNotification>();
            target.OnIntervalWeighingStateChanged(v_notification);
        }
    }
}
