namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.IO;
    
    
    [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXDataServiceStub : StubBase<ILabXDataServiceServer>, ILabXDataServiceStub, IStub<ILabXDataServiceServer>, IStub {
        
        public const int LabXDataServiceMtu = 1255615;
        public const short LabXDataServiceInterfaceId = 4;
        public const byte LabXDataServiceInterfaceVersion = 0;
        private const byte GetBalancePropertiesProcedureIndex = 0;
        private const byte SetWeightingParametersProcedureIndex = 1;
        private const byte ReadToleranceProfilesProcedureIndex = 2;
        private const byte CreateOrUpdateToleranceProfileProcedureIndex = 3;
        private const byte SetActiveToleranceProfileProcedureIndex = 4;
        private const byte SyncToleranceProfilesProcedureIndex = 5;
        private const byte SetDefaultToleranceProfileProcedureIndex = 6;
        private const byte DeleteToleranceProfileProcedureIndex = 7;
        private const byte SetDisplayUnitProcedureIndex = 8;
        private const byte GetDisplayUnitProcedureIndex = 9;
        private const byte ReadTestDefinitionsProcedureIndex = 10;
        private const byte CreateOrUpdateTestDefinitionProcedureIndex = 11;
        private const byte DeleteTestDefinitionProcedureIndex = 12;
        private const byte SetStatusLightProcedureIndex = 13;
        private const byte GetInclinometerStateProcedureIndex = 14;
        private const byte SendSystemStateProcedureIndex = 15;
        private const byte SendProposedStatusLightProcedureIndex = 16;
        private const byte GetAdjustmentHistoryProcedureIndex = 17;
        private const byte ReadAdjustmentDefinitionProcedureIndex = 18;
        private const byte UpdateAdjustmentDefinitionProcedureIndex = 19;
        private const byte SetDueDateForTestDefinitionProcedureIndex = 20;
        private const byte SetMonitoringControlDataProcedureIndex = 21;
        private const byte GetMonitoringControlDataProcedureIndex = 22;
        private const byte SetAutomaticDoorModeProcedureIndex = 23;
        private const byte SetAutomaticDoorConfigurationProcedureIndex = 24;
        private const byte ApplyUserSettingsProcedureIndex = 25;
        private const byte OpenDraftShieldProcedureIndex = 26;
        private const byte CloseDraftShieldProcedureIndex = 27;
        private const byte GetDraftShieldStateProcedureIndex = 28;
        
        public LabXDataServiceStub(ILabXDataServiceServer target) : 
                base(((short)(4)), ((byte)(0)), target) {
        }
        
        public LabXDataServiceStub(ILabXDataServiceServer target, IRpcDispatcher dispatcher) : 
                base(((short)(4)), ((byte)(0)), target, dispatcher) {
        }

        public LabXDataServiceStub() : 
                base(((short)(4)), ((byte)(0))) {
        }

        public sealed override IEnumerable<RequestHandlerDefinition<ILabXDataServiceServer>> RequestHandlerDefinitions {
            get {
                return new RequestHandlerDefinition<ILabXDataServiceServer>[] {
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(0)), true, 553193, new RequestHandler<ILabXDataServiceServer>(this.GetBalanceProperties)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(1)), true, 29, new RequestHandler<ILabXDataServiceServer>(this.SetWeightingParameters)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(2)), true, 977415, new RequestHandler<ILabXDataServiceServer>(this.ReadToleranceProfiles)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(3)), true, 4901, new RequestHandler<ILabXDataServiceServer>(this.CreateOrUpdateToleranceProfile)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(4)), true, 49, new RequestHandler<ILabXDataServiceServer>(this.SetActiveToleranceProfile)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(5)), true, 977415, new RequestHandler<ILabXDataServiceServer>(this.SyncToleranceProfiles)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(6)), true, 157, new RequestHandler<ILabXDataServiceServer>(this.SetDefaultToleranceProfile)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(7)), true, 49, new RequestHandler<ILabXDataServiceServer>(this.DeleteToleranceProfile)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(8)), true, 45, new RequestHandler<ILabXDataServiceServer>(this.SetDisplayUnit)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(9)), true, 45, new RequestHandler<ILabXDataServiceServer>(this.GetDisplayUnit)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(10)), true, LabXDataServiceStub.LabXDataServiceMtu, new RequestHandler<ILabXDataServiceServer>(this.ReadTestDefinitions)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(11)), true, 12570, new RequestHandler<ILabXDataServiceServer>(this.CreateOrUpdateTestDefinition)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(12)), true, 49, new RequestHandler<ILabXDataServiceServer>(this.DeleteTestDefinition)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(13)), true, 18, new RequestHandler<ILabXDataServiceServer>(this.SetStatusLight)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(14)), true, 16, new RequestHandler<ILabXDataServiceServer>(this.GetInclinometerState)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(15)), true, 11, new RequestHandler<ILabXDataServiceServer>(this.SendSystemState)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(16)), true, 11, new RequestHandler<ILabXDataServiceServer>(this.SendProposedStatusLight)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(17)), true, 11, new RequestHandler<ILabXDataServiceServer>(this.GetAdjustmentHistory)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(18)), true, 554, new RequestHandler<ILabXDataServiceServer>(this.ReadAdjustmentDefinition)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(19)), true, 554, new RequestHandler<ILabXDataServiceServer>(this.UpdateAdjustmentDefinition)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(20)), true, 89, new RequestHandler<ILabXDataServiceServer>(this.SetDueDateForTestDefinition)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(21)), true, 75, new RequestHandler<ILabXDataServiceServer>(this.SetMonitoringControlData)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(22)), true, 75, new RequestHandler<ILabXDataServiceServer>(this.GetMonitoringControlData)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(23)), true, 22, new RequestHandler<ILabXDataServiceServer>(this.SetAutomaticDoorMode)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(24)), true, 46, new RequestHandler<ILabXDataServiceServer>(this.SetAutomaticDoorConfiguration)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(25)), true, 65551, new RequestHandler<ILabXDataServiceServer>(this.ApplyUserSettings)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(26)), true, 46, new RequestHandler<ILabXDataServiceServer>(this.OpenDraftShield)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(27)), true, 15, new RequestHandler<ILabXDataServiceServer>(this.CloseDraftShield)),
                        new RequestHandlerDefinition<ILabXDataServiceServer>(((byte)(28)), true, 61, new RequestHandler<ILabXDataServiceServer>(this.GetDraftShieldState))};
            }
        }
        
        private void GetBalanceProperties(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            GetBalancePropertiesReply result  = target.GetBalanceProperties();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
        
        private void SetWeightingParameters(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetWeighingParameterRequest parameters  = _reader.Read<SetWeighingParameterRequest>();
            target.SetWeightingParameters(parameters);
        }

        private void ReadToleranceProfiles(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            ReadToleranceProfilesReply result  = target.ReadToleranceProfiles();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
        
        private void CreateOrUpdateToleranceProfile(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            CreateOrUpdateToleranceProfileRequest parameters  = _reader.Read<CreateOrUpdateToleranceProfileRequest>();
            target.CreateOrUpdateToleranceProfile(parameters);
        }
        
        private void SetActiveToleranceProfile(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetActiveToleranceProfileRequest parameters  = _reader.Read<SetActiveToleranceProfileRequest>();
            target.SetActiveToleranceProfile(parameters);
        }
        
        private void SyncToleranceProfiles(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SyncToleranceProfilesRequest parameters  = _reader.Read<SyncToleranceProfilesRequest>();
            target.SyncToleranceProfiles(parameters);
        }
        
        private void SetDefaultToleranceProfile(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetDefaultToleranceProfileRequest parameters  = _reader.Read<SetDefaultToleranceProfileRequest>();
            target.SetDefaultToleranceProfile(parameters);
        }
        
        private void DeleteToleranceProfile(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            DeleteToleranceProfileRequest parameters  = _reader.Read<DeleteToleranceProfileRequest>();
            target.DeleteToleranceProfile(parameters);
        }
        
        private void SetDisplayUnit(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetDisplayUnitRequest parameters  = _reader.Read<SetDisplayUnitRequest>();
            target.SetDisplayUnit(parameters);
        }
        
        private void GetDisplayUnit(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            GetDisplayUnitReply result  = target.GetDisplayUnit();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
        
        private void ReadTestDefinitions(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            ReadTestDefinitionsReply result = target.ReadTestDefinitions();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
        
        private void CreateOrUpdateTestDefinition(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            CreateOrUpdateTestDefinitionRequest parameters  = _reader.Read<CreateOrUpdateTestDefinitionRequest>();
            target.CreateOrUpdateTestDefinition(parameters);
        }
        
        private void DeleteTestDefinition(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            DeleteTestDefinitionRequest parameters  = _reader.Read<DeleteTestDefinitionRequest>();
            target.DeleteTestDefinition(parameters);
        }
        
        private void SetStatusLight(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetStatusLightRequest parameters  = _reader.Read<SetStatusLightRequest>();
            target.SetStatusLight(parameters);
        }
        
        private void GetInclinometerState(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            GetInclinometerStateReply result = target.GetInclinometerState();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
        
        private void SendSystemState(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            target.SendSystemState();
        }
        
        private void SendProposedStatusLight(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            target.SendProposedStatusLight();
        }
        
        private void GetAdjustmentHistory(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            target.GetAdjustmentHistory();
        }
        
        private void ReadAdjustmentDefinition(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            ReadAdjustmentDefinitionReply result = target.ReadAdjustmentDefinition();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
        
        private void UpdateAdjustmentDefinition(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            UpdateAdjustmentDefinitionRequest parameters  = _reader.Read<UpdateAdjustmentDefinitionRequest>();
            target.UpdateAdjustmentDefinition(parameters);
        }
        
        private void SetDueDateForTestDefinition(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetDueDateForTestDefinitionRequest parameters  = _reader.Read<SetDueDateForTestDefinitionRequest>();
            target.SetDueDateForTestDefinition(parameters);
        }
        
        private void SetMonitoringControlData(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetMonitoringControlDataRequest parameters  = _reader.Read<SetMonitoringControlDataRequest>();
            target.SetMonitoringControlData(parameters);
        }
        
        private void GetMonitoringControlData(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            GetMonitoringControlDataReply result  = target.GetMonitoringControlData();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
        
        private void SetAutomaticDoorMode(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetAutomaticDoorModeRequest parameters  = _reader.Read<SetAutomaticDoorModeRequest>();
            target.SetAutomaticDoorMode(parameters);
        }
        
        private void SetAutomaticDoorConfiguration(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            SetAutomaticDoorConfigurationRequest parameters  = _reader.Read<SetAutomaticDoorConfigurationRequest>();
            target.SetAutomaticDoorConfiguration(parameters);
        }
        
        private void ApplyUserSettings(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            ApplyUserSettingsRequest parameters  = _reader.Read<ApplyUserSettingsRequest>();
            target.ApplyUserSettings(parameters);
        }
        
        private void OpenDraftShield(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            OpenDraftShieldRequest parameters  = _reader.Read<OpenDraftShieldRequest>();
            target.OpenDraftShield(parameters);
        }
        
        private void CloseDraftShield(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader _reader    = new SerializerReader(arguments);
            CloseDraftShieldRequest parameters  = _reader.Read<CloseDraftShieldRequest>();
            target.CloseDraftShield(parameters);
        }
        
        private void GetDraftShieldState(ILabXDataServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            GetDraftShieldStateReply result  = target.GetDraftShieldState();
            SerializerWriter _writer    = new SerializerWriter(response);
            _writer.Write(result);
        }
    }
    
    public class GetBalancePropertiesReply : ICustomSerializable {
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public BalanceInfo BalanceInfo { get; set; }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeighingRanges WeighingRanges { get; set; }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public BalanceCapabilities BalanceCapabilities { get; set; }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MaintenanceData MaintenanceData { get; set; }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public BalanceStatusInfo CurrentStatusInfo { get; set; }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingModuleInfo DosingModuleInfo { get; set; }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            GetBalancePropertiesReply typedObject  = obj as GetBalancePropertiesReply;
            if ((typedObject == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetBalancePropertiesReply typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.BalanceInfo, typedObject.BalanceInfo)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.WeighingRanges, typedObject.WeighingRanges)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.BalanceCapabilities, typedObject.BalanceCapabilities)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.MaintenanceData, typedObject.MaintenanceData)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.CurrentStatusInfo, typedObject.CurrentStatusInfo)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.DosingModuleInfo, typedObject.DosingModuleInfo)) {
                return false;
            }
            return true;
        }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hash   = 17;
            hash = ((hash * 23) + HashCodeHelper.GetHashCode(this.BalanceInfo));
            hash = ((hash * 23) + HashCodeHelper.GetHashCode(this.WeighingRanges));
            hash = ((hash * 23) + HashCodeHelper.GetHashCode(this.BalanceCapabilities));
            hash = ((hash * 23) + HashCodeHelper.GetHashCode(this.MaintenanceData));
            hash = ((hash * 23) + HashCodeHelper.GetHashCode(this.CurrentStatusInfo));
            hash = ((hash * 23) + HashCodeHelper.GetHashCode(this.DosingModuleInfo));
            return hash;
        }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId {
            get {
                return ((byte)(0));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer) {
            writer.Write(this.BalanceInfo);
            writer.Write(this.WeighingRanges);
            writer.Write(this.BalanceCapabilities);
            writer.Write(this.MaintenanceData);
            writer.Write(this.CurrentStatusInfo);
            writer.Write(this.DosingModuleInfo);
        }

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader) {
            this.BalanceInfo = reader.Read<BalanceInfo>();
            this.WeighingRanges = reader.Read<WeighingRanges>();
            this.BalanceCapabilities = reader.Read<BalanceCapabilities>();
            this.MaintenanceData = reader.Read<MaintenanceData>();
            this.CurrentStatusInfo = reader.Read<BalanceStatusInfo>();
            this.DosingModuleInfo = reader.Read<DosingModuleInfo>();
        }
    }
}
