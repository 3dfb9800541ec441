#region Using Directives

using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

#endregion

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
    /// <summary>
    /// This class provides a RPC dispatcher which can handle requests for the generated interface.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DosingModuleStub : StubBase<IDosingModuleServer>, IDosingModuleStub
    {
        /// <summary>
        /// Provides the maximum transfer unit for this interface
        /// </summary>
        public const int DosingModuleMtu = 55;

        /// <summary>
        /// Provides the service id for this interface
        /// </summary>
        public const short DosingModuleInterfaceId = 93;

        /// <summary>
        /// Provides the service version for this interface
        /// </summary>
        public const byte DosingModuleInterfaceVersion = 0;


        private const byte StartDosingProcedureIndex = 0;
        private const byte CancelDosingProcedureIndex = 1;
        private const byte DecoupleHeadProcedureIndex = 2;
        private const byte CoupleHeadProcedureIndex = 3;
        private const byte GetCouplingStatusProcedureIndex = 4;
        private const byte GetCouplingPositionProcedureIndex = 5;
        private const byte ReadParamAlgoPowderProcedureIndex = 6;
        private const byte WriteParamAlgoPowderProcedureIndex = 7;
        private const byte ReadParamAlgoLiquidProcedureIndex = 8;
        private const byte WriteParamAlgoLiquidProcedureIndex = 9;
        private const byte TapProcedureIndex = 10;
        private const byte PurgeProcedureIndex = 11;
        private const byte CancelPurgeProcedureIndex = 12;
        private const byte GetSupportedAlgoProcedureIndex = 13;
        private const byte GetCurrentStatusProcedureIndex = 14;
        private const byte GetAlgorithmVersionProcedureIndex = 15;
        private const byte GetMaximumPositionProcedureIndex = 16;
        private const byte MoveToAbsolutePositionProcedureIndex = 17;
        private const byte GetNumberOfDosingParameterSettingsProcedureIndex = 18;
        private const byte GetDosingParameterSettingProcedureIndex = 19;
        private const byte SetDosingParameterSettingProcedureIndex = 20;
        private const byte EnableSendDosingDataProcedureIndex = 21;
        private const byte IsEnabledSendDosingDataProcedureIndex = 22;
        private const byte QueryBuildDateProcedureIndex = 23;
        private const byte GetNumberOfPowderAlgoGearsProcedureIndex = 24;
        private const byte GetPowderAlgoGearSettingsProcedureIndex = 25;
        private const byte SetPowderAlgoGearSettingsProcedureIndex = 26;

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingModuleStub"/> class.
        /// </summary>
        /// <param name="target">An instance of an implementation class which implements the interface IDosingModuleServer</param>
        public DosingModuleStub(IDosingModuleServer target)
            : base(DosingModuleInterfaceId, DosingModuleInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingModuleStub"/> class.
        /// </summary>
        /// <param name="target">An instance of an implementation class which implements the interface IDosingModuleServer</param>
        /// <param name="dispatcher">The dispatcher to use</param>
        public DosingModuleStub(IDosingModuleServer target, IRpcDispatcher dispatcher)
            : base(DosingModuleInterfaceId, DosingModuleInterfaceVersion, target, dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingModuleStub"/> class.
        /// </summary>
        public DosingModuleStub()
         : base(DosingModuleInterfaceId, DosingModuleInterfaceVersion)
        {
        }

        /// <summary>
        /// Gets a dictionary with all request handlers to be registered
        /// </summary>
        public sealed override System.Collections.Generic.IEnumerable<RequestHandlerDefinition<IDosingModuleServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new RequestHandlerDefinition<IDosingModuleServer>(StartDosingProcedureIndex, true, 31, StartDosing),
                    new RequestHandlerDefinition<IDosingModuleServer>(CancelDosingProcedureIndex, true, 11, CancelDosing),
                    new RequestHandlerDefinition<IDosingModuleServer>(DecoupleHeadProcedureIndex, true, 11, DecoupleHead),
                    new RequestHandlerDefinition<IDosingModuleServer>(CoupleHeadProcedureIndex, true, 11, CoupleHead),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetCouplingStatusProcedureIndex, true, 14, GetCouplingStatus),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetCouplingPositionProcedureIndex, true, 16, GetCouplingPosition),
                    new RequestHandlerDefinition<IDosingModuleServer>(ReadParamAlgoPowderProcedureIndex, true, 36, ReadParamAlgoPowder),
                    new RequestHandlerDefinition<IDosingModuleServer>(WriteParamAlgoPowderProcedureIndex, true, 36, WriteParamAlgoPowder),
                    new RequestHandlerDefinition<IDosingModuleServer>(ReadParamAlgoLiquidProcedureIndex, true, 47, ReadParamAlgoLiquid),
                    new RequestHandlerDefinition<IDosingModuleServer>(WriteParamAlgoLiquidProcedureIndex, true, 47, WriteParamAlgoLiquid),
                    new RequestHandlerDefinition<IDosingModuleServer>(TapProcedureIndex, true, 13, Tap),
                    new RequestHandlerDefinition<IDosingModuleServer>(PurgeProcedureIndex, true, 16, Purge),
                    new RequestHandlerDefinition<IDosingModuleServer>(CancelPurgeProcedureIndex, true, 11, CancelPurge),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetSupportedAlgoProcedureIndex, true, 21, GetSupportedAlgo),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetCurrentStatusProcedureIndex, true, 14, GetCurrentStatus),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetAlgorithmVersionProcedureIndex, true, 14, GetAlgorithmVersion),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetMaximumPositionProcedureIndex, true, 16, GetMaximumPosition),
                    new RequestHandlerDefinition<IDosingModuleServer>(MoveToAbsolutePositionProcedureIndex, true, 18, MoveToAbsolutePosition),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetNumberOfDosingParameterSettingsProcedureIndex, true, 14, GetNumberOfDosingParameterSettings),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetDosingParameterSettingProcedureIndex, true, 54, GetDosingParameterSetting),
                    new RequestHandlerDefinition<IDosingModuleServer>(SetDosingParameterSettingProcedureIndex, true, 21, SetDosingParameterSetting),
                    new RequestHandlerDefinition<IDosingModuleServer>(EnableSendDosingDataProcedureIndex, true, 13, EnableSendDosingData),
                    new RequestHandlerDefinition<IDosingModuleServer>(IsEnabledSendDosingDataProcedureIndex, true, 13, IsEnabledSendDosingData),
                    new RequestHandlerDefinition<IDosingModuleServer>(QueryBuildDateProcedureIndex, true, 54, QueryBuildDate),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetNumberOfPowderAlgoGearsProcedureIndex, true, 13, GetNumberOfPowderAlgoGears),
                    new RequestHandlerDefinition<IDosingModuleServer>(GetPowderAlgoGearSettingsProcedureIndex, true, 53, GetPowderAlgoGearSettings),
                    new RequestHandlerDefinition<IDosingModuleServer>(SetPowderAlgoGearSettingsProcedureIndex, true, DosingModuleMtu, SetPowderAlgoGearSettings)
                };
            }
        }

        private void StartDosing(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            AlgorithmType algorithm = reader.ReadEnum<AlgorithmType>();
            float doserWeight = reader.ReadFloat32();
            float couplingPosition = reader.ReadFloat32();
            float weight = reader.ReadFloat32();
            bool fastMode = reader.ReadBool();
            target.StartDosing(algorithm,doserWeight,couplingPosition,weight,fastMode);
        }

        private void CancelDosing(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            target.CancelDosing();
        }

        private void DecoupleHead(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            target.DecoupleHead();
        }

        private void CoupleHead(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            target.CoupleHead();
        }

        private void GetCouplingStatus(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            CouplingStatus returnValue = target.GetCouplingStatus();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void GetCouplingPosition(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            float returnValue = target.GetCouplingPosition();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void ReadParamAlgoPowder(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            float doserWeight = reader.ReadFloat32();
            ParamAlgorithmPowder returnValue = target.ReadParamAlgoPowder(doserWeight);
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void WriteParamAlgoPowder(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            ParamAlgorithmPowder parameter = reader.Read<ParamAlgorithmPowder>();
            target.WriteParamAlgoPowder(parameter);
        }

        private void ReadParamAlgoLiquid(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            ParamAlgorithmLiquid returnValue = target.ReadParamAlgoLiquid();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void WriteParamAlgoLiquid(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            ParamAlgorithmLiquid parameter = reader.Read<ParamAlgorithmLiquid>();
            target.WriteParamAlgoLiquid(parameter);
        }

        private void Tap(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            byte times = reader.ReadUInt8();
            target.Tap(times);
        }

        private void Purge(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            uint percentOfRange = reader.ReadUInt32();
            target.Purge(percentOfRange);
        }

        private void CancelPurge(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            target.CancelPurge();
        }

        private void GetSupportedAlgo(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            System.UInt16[] returnValue = target.GetSupportedAlgo();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue,4);
        }

        private void GetCurrentStatus(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            Status returnValue = target.GetCurrentStatus();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void GetAlgorithmVersion(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            AlgorithmType algorithm = reader.ReadEnum<AlgorithmType>();
            System.Byte returnValue = target.GetAlgorithmVersion(algorithm);
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void GetMaximumPosition(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            float returnValue = target.GetMaximumPosition();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void MoveToAbsolutePosition(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            byte speedInPercent = reader.ReadUInt8();
            float positionInMm = reader.ReadFloat32();
            target.MoveToAbsolutePosition(speedInPercent,positionInMm);
        }

        private void GetNumberOfDosingParameterSettings(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            AlgorithmType algorithm = reader.ReadEnum<AlgorithmType>();
            byte returnValue = target.GetNumberOfDosingParameterSettings(algorithm);
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void GetDosingParameterSetting(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            AlgorithmType algorithm = reader.ReadEnum<AlgorithmType>();
            byte index = reader.ReadUInt8();
            DosingParameter returnValue = target.GetDosingParameterSetting(algorithm,index);
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void SetDosingParameterSetting(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            AlgorithmType algorithm = reader.ReadEnum<AlgorithmType>();
            byte index = reader.ReadUInt8();
            float value = reader.ReadFloat32();
            target.SetDosingParameterSetting(algorithm,index,value);
        }

        private void EnableSendDosingData(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            bool enable = reader.ReadBool();
            target.EnableSendDosingData(enable);
        }

        private void IsEnabledSendDosingData(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            bool returnValue = target.IsEnabledSendDosingData();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void QueryBuildDate(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            string returnValue = target.QueryBuildDate();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue,40);
        }

        private void GetNumberOfPowderAlgoGears(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            byte returnValue = target.GetNumberOfPowderAlgoGears();
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void GetPowderAlgoGearSettings(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            byte numberOfGear = reader.ReadUInt8();
            AlgoGearSetting returnValue = target.GetPowderAlgoGearSettings(numberOfGear);
            var writer = new SerializerWriter(response);
            writer.Write(returnValue);
        }

        private void SetPowderAlgoGearSettings(IDosingModuleServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            byte numberOfGear = reader.ReadUInt8();
            AlgoGearSetting algoGearInfo = reader.Read<AlgoGearSetting>();
            target.SetPowderAlgoGearSettings(numberOfGear,algoGearInfo);
        }
    }

    /// <summary>
    /// This is a simple data container type.
    /// </summary>
    public class ParamAlgorithmPowder : ICustomSerializable
    {
        /// <summary>
        /// Represents the attribute DosingAlgorithmVersion of the structure ParamAlgorithmPowder.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte DosingAlgorithmVersion {get;set;}

        /// <summary>
        /// Represents the attribute RecommendedGearNumber of the structure ParamAlgorithmPowder.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte RecommendedGearNumber {get;set;}

        /// <summary>
        /// Represents the attribute RecommendedGearNumberFastMode of the structure ParamAlgorithmPowder.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte RecommendedGearNumberFastMode {get;set;}

        /// <summary>
        /// Represents the attribute TargetWeightInG of the structure ParamAlgorithmPowder.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float TargetWeightInG {get;set;}

        /// <summary>
        /// Represents the attribute LowerToleranceInG of the structure ParamAlgorithmPowder.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float LowerToleranceInG {get;set;}

        /// <summary>
        /// Represents the attribute UpperToleranceInG of the structure ParamAlgorithmPowder.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float UpperToleranceInG {get;set;}

        /// <summary>
        /// Represents the attribute AutoTapper of the structure ParamAlgorithmPowder.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool AutoTapper {get;set;}

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a <see cref="ParamAlgorithmPowder"/> object,
        /// have the same value.
        /// </summary>
        /// <param name="obj">The object to be tested</param>
        /// <returns>True, if the values are the same</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var paramAlgorithmPowder = obj as ParamAlgorithmPowder;
            if(paramAlgorithmPowder == null)
            {
                return false;
            }

            if(Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(paramAlgorithmPowder);
        }

        /// <summary>
        /// Determines whether this instance and another specified ParamAlgorithmPowder object have the same value.
        /// </summary>
        /// <param name="typedObject">The ParamAlgorithmPowder object to compare to this instance.</param>
        /// <returns>True, if the values are the same</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ParamAlgorithmPowder typedObject)
        {
            if(typedObject == null)
            {
                return false;
            }

            if(!this.DosingAlgorithmVersion.Equals(typedObject.DosingAlgorithmVersion))
            {
                return false;
            }
            if(!this.RecommendedGearNumber.Equals(typedObject.RecommendedGearNumber))
            {
                return false;
            }
            if(!this.RecommendedGearNumberFastMode.Equals(typedObject.RecommendedGearNumberFastMode))
            {
                return false;
            }
            if(this.TargetWeightInG != typedObject.TargetWeightInG)
            {
                return false;
            }
            if(this.LowerToleranceInG != typedObject.LowerToleranceInG)
            {
                return false;
            }
            if(this.UpperToleranceInG != typedObject.UpperToleranceInG)
            {
                return false;
            }
            if(!this.AutoTapper.Equals(typedObject.AutoTapper))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + this.DosingAlgorithmVersion.GetHashCode();
            hash = hash * 23 + this.RecommendedGearNumber.GetHashCode();
            hash = hash * 23 + this.RecommendedGearNumberFastMode.GetHashCode();
            hash = hash * 23 + this.TargetWeightInG.GetHashCode();
            hash = hash * 23 + this.LowerToleranceInG.GetHashCode();
            hash = hash * 23 + this.UpperToleranceInG.GetHashCode();
            hash = hash * 23 + this.AutoTapper.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Gets the hierarchy id of this serializable object. This value must be unique within the
        /// inheritance hierarchie. In the case that no subclasses exist, this method should return 0.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the object data which should be serialized to a byte array
        /// </summary>
        /// <param name="writer">The writer to use</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.DosingAlgorithmVersion);
            writer.Write(this.RecommendedGearNumber);
            writer.Write(this.RecommendedGearNumberFastMode);
            writer.Write(this.TargetWeightInG);
            writer.Write(this.LowerToleranceInG);
            writer.Write(this.UpperToleranceInG);
            writer.Write(this.AutoTapper);
        }

        /// <summary>
        /// Sets the object data which was deserialized with a reader
        /// </summary>
        /// <param name="reader">The reader to use</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.DosingAlgorithmVersion = reader.ReadUInt8();
            this.RecommendedGearNumber = reader.ReadUInt8();
            this.RecommendedGearNumberFastMode = reader.ReadUInt8();
            this.TargetWeightInG = reader.ReadFloat32();
            this.LowerToleranceInG = reader.ReadFloat32();
            this.UpperToleranceInG = reader.ReadFloat32();
            this.AutoTapper = reader.ReadBool();
        }
    }
}
