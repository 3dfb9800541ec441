namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated {
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using global::PRIRONOR.Spectra.MtRpc.Serializer;
    using System.Diagnostics.CodeAnalysis;
    
    /// <summary>
    ///  The stub implementation of the Loadcell service.
    /// </summary>
    /// <remarks>
    ///  <para> Provides services that are present on every balance. </para>
    /// </remarks>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LoadcellStub : StubBase<ILoadcellServer>, ILoadcellStub {
        
        /// <summary>
        ///  The amount of bytes in a `SensorValues` value.
        /// </summary>
        public const int LoadcellMtu = 57;
        
        /// <summary>
        ///  The interface Id.
        /// </summary>
        public const short LoadcellInterfaceId = 11;
        
        /// <summary>
        ///  The minor interface version.
        /// </summary>
        public const byte LoadcellInterfaceVersion = 0;
        
        /// <summary>
        ///  The procedure id of `ClearTare`.
        /// </summary>
        private const byte ClearTareProcedureIndex = 0;
        
        /// <summary>
        ///  The procedure id of `GetTare`.
        /// </summary>
        private const byte GetTareProcedureIndex = 1;
        
        /// <summary>
        ///  The procedure id of `SetTare`.
        /// </summary>
        private const byte SetTareProcedureIndex = 2;
        
        /// <summary>
        ///  The procedure id of `SetUnit`.
        /// </summary>
        private const byte SetUnitProcedureIndex = 3;
        
        /// <summary>
        ///  The procedure id of `StartHostWeightStream`.
        /// </summary>
        private const byte StartHostWeightStreamProcedureIndex = 4;
        
        /// <summary>
        ///  The procedure id of `StartMainWeightStream`.
        /// </summary>
        private const byte StartMainWeightStreamProcedureIndex = 5;
        
        /// <summary>
        ///  The procedure id of `StartWeighingDisplayWeightStream`.
        /// </summary>
        private const byte StartWeighingDisplayWeightStreamProcedureIndex = 6;
        
        /// <summary>
        ///  The procedure id of `StopHostWeightStream`.
        /// </summary>
        private const byte StopHostWeightStreamProcedureIndex = 7;
        
        /// <summary>
        ///  The procedure id of `StopMainWeightStream`.
        /// </summary>
        private const byte StopMainWeightStreamProcedureIndex = 8;
        
        /// <summary>
        ///  The procedure id of `StopWeighingDisplayWeightStream`.
        /// </summary>
        private const byte StopWeighingDisplayWeightStreamProcedureIndex = 9;
        
        /// <summary>
        ///  The procedure id of `StartTare`.
        /// </summary>
        private const byte StartTareProcedureIndex = 10;
        
        /// <summary>
        ///  The procedure id of `TareImmediately`.
        /// </summary>
        private const byte TareImmediatelyProcedureIndex = 11;
        
        /// <summary>
        ///  The procedure id of `StartZero`.
        /// </summary>
        private const byte StartZeroProcedureIndex = 12;
        
        /// <summary>
        ///  The procedure id of `ZeroImmediately`.
        /// </summary>
        private const byte ZeroImmediatelyProcedureIndex = 13;
        
        /// <summary>
        ///  The procedure id of `SetReadability`.
        /// </summary>
        private const byte SetReadabilityProcedureIndex = 14;
        
        /// <summary>
        ///  The procedure id of `StartServiceAdjustment`.
        /// </summary>
        private const byte StartServiceAdjustmentProcedureIndex = 15;
        
        /// <summary>
        ///  The procedure id of `Clear`.
        /// </summary>
        private const byte ClearProcedureIndex = 16;
        
        /// <summary>
        ///  The procedure id of `GetSensorValues`.
        /// </summary>
        private const byte GetSensorValuesProcedureIndex = 17;
        
        /// <summary>
        ///  The procedure id of `GetInternalWeightPosition`.
        /// </summary>
        private const byte GetInternalWeightPositionProcedureIndex = 18;
        
        /// <summary>
        ///  The procedure id of `SetInternalWeightPosition`.
        /// </summary>
        private const byte SetInternalWeightPositionProcedureIndex = 19;
        
        /// <summary>
        ///  The procedure id of `GetCurrentStatus`.
        /// </summary>
        private const byte GetCurrentStatusProcedureIndex = 20;
        
        /// <summary>
        ///  The procedure id of `CreateMainResult`.
        /// </summary>
        private const byte CreateMainResultProcedureIndex = 21;
        
        /// <summary>
        ///  The procedure id of `CancelMainResult`.
        /// </summary>
        private const byte CancelMainResultProcedureIndex = 22;
        
        /// <summary>
        ///  The procedure id of `CreateHostResult`.
        /// </summary>
        private const byte CreateHostResultProcedureIndex = 23;
        
        /// <summary>
        ///  The procedure id of `CancelHostResult`.
        /// </summary>
        private const byte CancelHostResultProcedureIndex = 24;
        
        /// <summary>
        ///  The procedure id of `GetReadability`.
        /// </summary>
        private const byte GetReadabilityProcedureIndex = 25;
        
        /// <summary>
        ///  The procedure id of `StartExternalAdjustment`.
        /// </summary>
        private const byte StartExternalAdjustmentProcedureIndex = 26;
        
        /// <summary>
        ///  The procedure id of `StartInternalAdjustment`.
        /// </summary>
        private const byte StartInternalAdjustmentProcedureIndex = 27;
        
        /// <summary>
        ///  The procedure id of `PostponeInternalAdjustment`.
        /// </summary>
        private const byte PostponeInternalAdjustmentProcedureIndex = 28;
        
        /// <summary>
        ///  The procedure id of `ReadyForFact`.
        /// </summary>
        private const byte ReadyForFactProcedureIndex = 29;
        
        /// <summary>
        ///  The procedure id of `SetExternalAdjustmentWeight`.
        /// </summary>
        private const byte SetExternalAdjustmentWeightProcedureIndex = 30;
        
        /// <summary>
        ///  The procedure id of `SetUserAdjustment`.
        /// </summary>
        private const byte SetUserAdjustmentProcedureIndex = 31;
        
        /// <summary>
        ///  The procedure id of `SetServiceAdjustment`.
        /// </summary>
        private const byte SetServiceAdjustmentProcedureIndex = 32;
        
        /// <summary>
        ///  The procedure id of `GetUpTime`.
        /// </summary>
        private const byte GetUpTimeProcedureIndex = 33;
        
        /// <summary>
        ///  The procedure id of `GetCurrentBalanceWeightState`.
        /// </summary>
        private const byte GetCurrentBalanceWeightStateProcedureIndex = 34;
        
        /// <summary>
        ///  The procedure id of `GetAdjustmentStateMachineState`.
        /// </summary>
        private const byte GetAdjustmentStateMachineStateProcedureIndex = 35;
        
        /// <summary>
        ///  The procedure id of `CreateMeanValueResult`.
        /// </summary>
        private const byte CreateMeanValueResultProcedureIndex = 36;
        
        /// <summary>
        ///  The procedure id of `CancelMeanValueResult`.
        /// </summary>
        private const byte CancelMeanValueResultProcedureIndex = 37;
        
        /// <summary>
        ///  The procedure id of `StartIntervalWeighingStream`.
        /// </summary>
        private const byte StartIntervalWeighingStreamProcedureIndex = 38;
        
        /// <summary>
        ///  The procedure id of `StopIntervalWeighingStream`.
        /// </summary>
        private const byte StopIntervalWeighingStreamProcedureIndex = 39;
        
        /// <summary>
        ///  The procedure id of `IsCreateMeanValueResultAvailable`.
        /// </summary>
        private const byte IsCreateMeanValueResultAvailableProcedureIndex = 40;
        
        /// <summary>
        ///  The procedure id of `GetUnitRangeResolution`.
        /// </summary>
        private const byte GetUnitRangeResolutionProcedureIndex = 41;
        
        /// <summary>
        ///  The procedure id of `GetCurrentDeadLoad`.
        /// </summary>
        private const byte GetCurrentDeadLoadProcedureIndex = 42;
        
        /// <summary>
        ///  The procedure id of `StartInitZero`.
        /// </summary>
        private const byte StartInitZeroProcedureIndex = 43;
        
        /// <summary>
        ///  Initializes a new instance of the `LoadcellStub` class.
        /// </summary>
        /// <param name="target">
        ///  The object to dispatch the service requests to.
        /// </param>
        public LoadcellStub(ILoadcellServer target) : 
                base(LoadcellInterfaceId, LoadcellInterfaceVersion, target) {
        }
        
        /// <summary>
        ///  Initializes a new instance of the `LoadcellStub` class.
        /// </summary>
        /// <param name="target">
        ///  The object to dispatch the service requests to.
        /// </param>
        /// <param name="dispatcher">
        ///  The custom <xref:PRIRONOR.Spectra.MtRpc.IRpcDispatcher> to be used to dispatch service requests.
        /// </param>
        public LoadcellStub(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcDispatcher dispatcher) : 
                base(LoadcellInterfaceId, LoadcellInterfaceVersion, target, dispatcher) {
        }
        
        /// <summary>
        ///  Initializes a new instance of the `LoadcellStub` class.
        /// </summary>
        public LoadcellStub() : 
                base(LoadcellInterfaceId, LoadcellInterfaceVersion) {
        }
        
        /// <summary>
        ///  Gets a collection of <xref:PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition`1> objects describing the individual procedures of the interface.
        /// </summary>
        public sealed override IEnumerable<PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>> RequestHandlerDefinitions {
            get {
                return new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>[] {
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(ClearTareProcedureIndex, true, 11, ClearTare),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetTareProcedureIndex, true, 56, GetTare),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(SetTareProcedureIndex, true, 25, SetTare),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(SetUnitProcedureIndex, true, 17, SetUnit),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartHostWeightStreamProcedureIndex, true, 13, StartHostWeightStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartMainWeightStreamProcedureIndex, true, 13, StartMainWeightStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartWeighingDisplayWeightStreamProcedureIndex, true, 16, StartWeighingDisplayWeightStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StopHostWeightStreamProcedureIndex, true, 11, StopHostWeightStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StopMainWeightStreamProcedureIndex, true, 11, StopMainWeightStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StopWeighingDisplayWeightStreamProcedureIndex, true, 11, StopWeighingDisplayWeightStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartTareProcedureIndex, true, 11, StartTare),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(TareImmediatelyProcedureIndex, true, 13, TareImmediately),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartZeroProcedureIndex, true, 11, StartZero),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(ZeroImmediatelyProcedureIndex, true, 13, ZeroImmediately),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(SetReadabilityProcedureIndex, true, 14, SetReadability),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartServiceAdjustmentProcedureIndex, true, 19, StartServiceAdjustment),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(ClearProcedureIndex, true, 11, Clear),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetSensorValuesProcedureIndex, true, LoadcellMtu, GetSensorValues),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetInternalWeightPositionProcedureIndex, true, 16, GetInternalWeightPosition),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(SetInternalWeightPositionProcedureIndex, true, 14, SetInternalWeightPosition),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetCurrentStatusProcedureIndex, true, 17, GetCurrentStatus),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(CreateMainResultProcedureIndex, true, 23, CreateMainResult),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(CancelMainResultProcedureIndex, true, 11, CancelMainResult),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(CreateHostResultProcedureIndex, true, 18, CreateHostResult),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(CancelHostResultProcedureIndex, true, 11, CancelHostResult),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetReadabilityProcedureIndex, true, 14, GetReadability),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartExternalAdjustmentProcedureIndex, true, 11, StartExternalAdjustment),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartInternalAdjustmentProcedureIndex, true, 21, StartInternalAdjustment),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(PostponeInternalAdjustmentProcedureIndex, true, 11, PostponeInternalAdjustment),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(ReadyForFactProcedureIndex, true, 11, ReadyForFact),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(SetExternalAdjustmentWeightProcedureIndex, true, 25, SetExternalAdjustmentWeight),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(SetUserAdjustmentProcedureIndex, true, 11, SetUserAdjustment),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(SetServiceAdjustmentProcedureIndex, true, 11, SetServiceAdjustment),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetUpTimeProcedureIndex, true, 28, GetUpTime),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetCurrentBalanceWeightStateProcedureIndex, true, 14, GetCurrentBalanceWeightState),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetAdjustmentStateMachineStateProcedureIndex, true, 14, GetAdjustmentStateMachineState),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(CreateMeanValueResultProcedureIndex, true, 17, CreateMeanValueResult),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(CancelMeanValueResultProcedureIndex, true, 11, CancelMeanValueResult),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartIntervalWeighingStreamProcedureIndex, true, 14, StartIntervalWeighingStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StopIntervalWeighingStreamProcedureIndex, true, 11, StopIntervalWeighingStream),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(IsCreateMeanValueResultAvailableProcedureIndex, true, 13, IsCreateMeanValueResultAvailable),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetUnitRangeResolutionProcedureIndex, true, 37, GetUnitRangeResolution),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(GetCurrentDeadLoadProcedureIndex, true, 33, GetCurrentDeadLoad),
                        new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<ILoadcellServer>(StartInitZeroProcedureIndex, true, 11, StartInitZero)};
            }
        }
        
        /// <summary>
        ///  Invokes the `ClearTare` procedure on the target.
        ///   <para> Clears the tare of the balance and stops every started weigh stream. </para>
        ///   <para> Always succeeds, even when there's no tare value at all. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void ClearTare(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.ClearTare();
        }
        
        /// <summary>
        ///  Invokes the `GetTare` procedure on the target.
        ///   <para> Gets the tare of the balance. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetTare(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            TareWeightResult result = target.GetTare();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `SetTare` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void SetTare(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue tare = reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>();
            target.SetTare(tare);
        }
        
        /// <summary>
        ///  Invokes the `SetUnit` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void SetUnit(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            WeightChannel channel = ((WeightChannel)(reader.ReadEnum<WeightChannel>()));
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit unit = ((PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit)(reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit>()));
            target.SetUnit(channel, unit);
        }
        
        /// <summary>
        ///  Invokes the `StartHostWeightStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartHostWeightStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            byte samplingTimeIntervall = reader.ReadUInt8();
            target.StartHostWeightStream(samplingTimeIntervall);
        }
        
        /// <summary>
        ///  Invokes the `StartMainWeightStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartMainWeightStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            byte samplingTimeIntervall = reader.ReadUInt8();
            target.StartMainWeightStream(samplingTimeIntervall);
        }
        
        /// <summary>
        ///  Invokes the `StartWeighingDisplayWeightStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartWeighingDisplayWeightStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            byte samplingTimeIntervall = reader.ReadUInt8();
            WeightChannel channel = ((WeightChannel)(reader.ReadEnum<WeightChannel>()));
            target.StartWeighingDisplayWeightStream(samplingTimeIntervall, channel);
        }
        
        /// <summary>
        ///  Invokes the `StopHostWeightStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StopHostWeightStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StopHostWeightStream();
        }
        
        /// <summary>
        ///  Invokes the `StopMainWeightStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StopMainWeightStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StopMainWeightStream();
        }
        
        /// <summary>
        ///  Invokes the `StopWeighingDisplayWeightStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StopWeighingDisplayWeightStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StopWeighingDisplayWeightStream();
        }
        
        /// <summary>
        ///  Invokes the `StartTare` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartTare(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StartTare();
        }
        
        /// <summary>
        ///  Invokes the `TareImmediately` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void TareImmediately(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            bool result = target.TareImmediately();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `StartZero` procedure on the target.
        ///   <para> Only performs a zero if the zero range is not exceeded. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartZero(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StartZero();
        }
        
        /// <summary>
        ///  Invokes the `ZeroImmediately` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void ZeroImmediately(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            bool result = target.ZeroImmediately();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `SetReadability` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void SetReadability(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            Readability readability = ((Readability)(reader.ReadEnum<Readability>()));
            target.SetReadability(readability);
        }
        
        /// <summary>
        ///  Invokes the `StartServiceAdjustment` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartServiceAdjustment(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod method = ((PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod)(reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod>()));
            float value = reader.ReadFloat32();
            float result = target.StartServiceAdjustment(method, value);
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `Clear` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void Clear(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.Clear();
        }
        
        /// <summary>
        ///  Invokes the `GetSensorValues` procedure on the target.
        ///   <para> Retrieves the current sensor values. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetSensorValues(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SensorValues result = target.GetSensorValues();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `GetInternalWeightPosition` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetInternalWeightPosition(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            GetInternalWeightPositionResult result = target.GetInternalWeightPosition();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result.Count);
            writer.Write(result.Position);
        }
        
        /// <summary>
        ///  Invokes the `SetInternalWeightPosition` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void SetInternalWeightPosition(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            InternalWeightPosition position = ((InternalWeightPosition)(reader.ReadEnum<InternalWeightPosition>()));
            target.SetInternalWeightPosition(position);
        }
        
        /// <summary>
        ///  Invokes the `GetCurrentStatus` procedure on the target.
        ///   <para> Gets the current operating state and the adjustment state. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetCurrentStatus(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            GetCurrentStatusResult result = target.GetCurrentStatus();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result.OperatingState);
            writer.Write(result.AdjustmentState);
        }
        
        /// <summary>
        ///  Invokes the `CreateMainResult` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void CreateMainResult(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            ushort samplingTime = reader.ReadUInt16();
            int amountOfSample = reader.ReadInt32();
            bool isAboveMinDeadLoad = reader.ReadBool();
            bool isToCheckStability = reader.ReadBool();
            target.CreateMainResult(samplingTime, amountOfSample, isAboveMinDeadLoad, isToCheckStability);
        }
        
        /// <summary>
        ///  Invokes the `CancelMainResult` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void CancelMainResult(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.CancelMainResult();
        }
        
        /// <summary>
        ///  Invokes the `CreateHostResult` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void CreateHostResult(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            ushort samplingTime = reader.ReadUInt16();
            bool isAboveMinDeadLoad = reader.ReadBool();
            bool isToCheckStability = reader.ReadBool();
            target.CreateHostResult(samplingTime, isAboveMinDeadLoad, isToCheckStability);
        }
        
        /// <summary>
        ///  Invokes the `CancelHostResult` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void CancelHostResult(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.CancelHostResult();
        }
        
        /// <summary>
        ///  Invokes the `GetReadability` procedure on the target.
        ///   <para> Gets the readability of the balance. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetReadability(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            Readability result = target.GetReadability();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `StartExternalAdjustment` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartExternalAdjustment(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StartExternalAdjustment();
        }
        
        /// <summary>
        ///  Invokes the `StartInternalAdjustment` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartInternalAdjustment(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            float deviation = reader.ReadFloat32();
            float temperatureDrift = reader.ReadFloat32();
            target.StartInternalAdjustment(deviation, temperatureDrift);
        }
        
        /// <summary>
        ///  Invokes the `PostponeInternalAdjustment` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void PostponeInternalAdjustment(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.PostponeInternalAdjustment();
        }
        
        /// <summary>
        ///  Invokes the `ReadyForFact` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void ReadyForFact(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.ReadyForFact();
        }
        
        /// <summary>
        ///  Invokes the `SetExternalAdjustmentWeight` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void SetExternalAdjustmentWeight(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue adjustmentWeight = reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>();
            target.SetExternalAdjustmentWeight(adjustmentWeight);
        }
        
        /// <summary>
        ///  Invokes the `SetUserAdjustment` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void SetUserAdjustment(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.SetUserAdjustment();
        }
        
        /// <summary>
        ///  Invokes the `SetServiceAdjustment` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void SetServiceAdjustment(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.SetServiceAdjustment();
        }
        
        /// <summary>
        ///  Invokes the `GetUpTime` procedure on the target.
        ///   <para> Gets the measurement device time since start-up in milliseconds. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetUpTime(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp result = target.GetUpTime();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `GetCurrentBalanceWeightState` procedure on the target.
        ///   <para> Gets the ready-state of the balance as a result of the balance weight. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetCurrentBalanceWeightState(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            BalanceWeightState result = target.GetCurrentBalanceWeightState();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `GetAdjustmentStateMachineState` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetAdjustmentStateMachineState(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentStateMachineState result = target.GetAdjustmentStateMachineState();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `CreateMeanValueResult` procedure on the target.
        ///   <para> This procedure starts a mean value calculation. during the defined timespan the mean value will be calculated. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void CreateMeanValueResult(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            ushort timeSpan = reader.ReadUInt16();
            ushort samplingTime = reader.ReadUInt16();
            target.CreateMeanValueResult(timeSpan, samplingTime);
        }
        
        /// <summary>
        ///  Invokes the `CancelMeanValueResult` procedure on the target.
        ///   <para> Cancels a started result. </para>
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void CancelMeanValueResult(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.CancelMeanValueResult();
        }
        
        /// <summary>
        ///  Invokes the `StartIntervalWeighingStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartIntervalWeighingStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            ushort samplingTime = reader.ReadUInt16();
            target.StartIntervalWeighingStream(samplingTime);
        }
        
        /// <summary>
        ///  Invokes the `StopIntervalWeighingStream` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StopIntervalWeighingStream(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StopIntervalWeighingStream();
        }
        
        /// <summary>
        ///  Invokes the `IsCreateMeanValueResultAvailable` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void IsCreateMeanValueResultAvailable(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            bool result = target.IsCreateMeanValueResultAvailable();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `GetUnitRangeResolution` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetUnitRangeResolution(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SerializerReader reader = new SerializerReader(arguments);
            byte unitCount = reader.ReadUInt8();
            ushort[] units = reader.ReadArrayUInt16();
            double[] resolutions = target.GetUnitRangeResolution(unitCount, units);
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(resolutions, 3);
        }
        
        /// <summary>
        ///  Invokes the `GetCurrentDeadLoad` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void GetCurrentDeadLoad(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            SignalProcessingSample result = target.GetCurrentDeadLoad();
            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        ///  Invokes the `StartInitZero` procedure on the target.
        /// </summary>
        /// <param name="target">
        ///  The target on which to invoke the procedure.
        /// </param>
        /// <param name="header">
        ///  The header of the RPC request.
        /// </param>
        /// <param name="arguments">
        ///  The serialized procedure arguments.
        /// </param>
        /// <param name="response">
        ///  The serialized response data.
        /// </param>
        /// <exception cref="T:PRIRONOR.Spectra.MtRpc.RpcProcedureException">
        ///  An error occurred inside the procedure.
        /// </exception>
        private void StartInitZero(ILoadcellServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
            target.StartInitZero();
        }
    }
}
