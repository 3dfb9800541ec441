using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{ 
    public class BalanceCapabilities :  ICustomSerializable  
    {
        /// <summary>
        /// 目前pFlex无此硬件功能，该字段保留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsLegalForTrade { get; set; }

        /// <summary>
        /// 目前pFlex无此硬件功能，该字段保留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MassValue VerificationScaleInterval { get; set; }

        /// <summary>
        /// 目前pFlex无此硬件功能，该字段保留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsAlibiMemoryEnabled { get; set; }

        /// <summary>
        /// 目前pFlex无此硬件功能，该字段保留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int AlibiMemoryRetentionPeriod { get; set; }

        /// <summary>
        /// 指示支持的水平仪类型，pFlex包含2个bubble
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerType InclinometerType { get; set; }

        /// <summary>
        /// 目前pFlex固件直接可以写，该字段保留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsLevellingWarningModeReadOnly { get; set; }

        /// <summary>
        /// 是否支持动态称量
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool HasDynamicWeighing { get; set; }

        /// <summary>
        /// 是否支持最小称量值配置功能
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool HasMinWeighConfigured { get; set; }

        /// <summary>
        /// 目前pFlex不支持ES检测，预留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool HasEsDetection { get; set; }

        /// <summary>
        /// Indicate the balance has status light
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool HasStatusLight { get; set; }

        /// <summary>
        /// 指示平台支持的称量单位，LabX当前最多支持30个单位
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.SupportedUnit[] SupportedUnits { get; set; }

        /// <summary>
        /// 指示天平的开门限制条件，LabX可以通过该参数维持最终称量时，开关门能力
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.DoorCapabilities DoorCapabilities { get; set; }

        /// <summary>
        /// 目前pFlex不支持TestModel及马上出货，预留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentAndTestCapabilities AdjustmentAndTestCapabilities { get; set; }

        /// <summary>
        /// 指示平台支持的参数集和
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.SupportedWeighingParameters SupportedWeighingParameters { get; set; }

        /// <summary>
        /// 目前pFlex不支持，预留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.SupportedPeripherals SupportedPeripherals { get; set; }

        /// <summary>
        /// 目前pFlex不支持，预留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.SupportedSmartsensDevice[] SupportedSmartsensDevice { get; set; }

        /// <summary>
        /// 目前pFlex不支持，预留
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal IntervalWeighingPeriod { get; set; }

        /// <summary>
        /// Whether the balance is capable of timed dynamic weighing
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsTimedDynamicWeighingCapable { get; set; }

        /// <summary>
        /// Indicates whether device support dosing fucntions.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool SupportsDosing { get; set; }

        #region Serialize
    
        #region Compare

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The typedObject to compare with the current typedObject. </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as BalanceCapabilities;
            if (typedObject == null)
            {
                return false;
            }
                
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            
            return Equals(typedObject);
        }

        /// <summary>
        /// Returns true if this and other have the same content.
        /// </summary>
        /// <param name="typedObject">The other object.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(BalanceCapabilities typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (IsLegalForTrade != typedObject.IsLegalForTrade)
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(VerificationScaleInterval, typedObject.VerificationScaleInterval))
            {
                return false;
            }

            if (IsAlibiMemoryEnabled != typedObject.IsAlibiMemoryEnabled)
            {
                return false;
            }

            if (AlibiMemoryRetentionPeriod != typedObject.AlibiMemoryRetentionPeriod)
            {
                return false;
            }

            if (InclinometerType != typedObject.InclinometerType)
            {
                return false;
            }

            if (IsLevellingWarningModeReadOnly != typedObject.IsLevellingWarningModeReadOnly)
            {
                return false;
            }

            if (HasDynamicWeighing != typedObject.HasDynamicWeighing)
            {
                return false;
            }

            if (HasMinWeighConfigured != typedObject.HasMinWeighConfigured)
            {
                return false;
            }

            if (HasEsDetection != typedObject.HasEsDetection)
            {
                return false;
            }

            if (HasStatusLight != typedObject.HasStatusLight)
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.SupportedUnit>(SupportedUnits, typedObject.SupportedUnits))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(DoorCapabilities, typedObject.DoorCapabilities))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(AdjustmentAndTestCapabilities, typedObject.AdjustmentAndTestCapabilities))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(SupportedWeighingParameters, typedObject.SupportedWeighingParameters))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(SupportedPeripherals, typedObject.SupportedPeripherals))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.SupportedSmartsensDevice>(SupportedSmartsensDevice, typedObject.SupportedSmartsensDevice))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(IntervalWeighingPeriod, typedObject.IntervalWeighingPeriod))
            {
                return false;
            }

            if (IsTimedDynamicWeighingCapable != typedObject.IsTimedDynamicWeighingCapable)
            {
                return false;
            }

            if (SupportsDosing != typedObject.SupportsDosing)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash value generated for this instance.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode =  17;
            hashCode = hashCode * 23 + IsLegalForTrade.GetHashCode();
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(VerificationScaleInterval));
            hashCode = hashCode * 23 + IsAlibiMemoryEnabled.GetHashCode();
            hashCode = hashCode * 23 + (AlibiMemoryRetentionPeriod.GetHashCode());
            hashCode = hashCode * 23 + (InclinometerType.GetHashCode());
            hashCode = hashCode * 23 + IsLevellingWarningModeReadOnly.GetHashCode();
            hashCode = hashCode * 23 + HasDynamicWeighing.GetHashCode();
            hashCode = hashCode * 23 + HasMinWeighConfigured.GetHashCode();
            hashCode = hashCode * 23 + HasEsDetection.GetHashCode();
            hashCode = hashCode * 23 + HasStatusLight.GetHashCode();
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(SupportedUnits));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(DoorCapabilities));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(AdjustmentAndTestCapabilities));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(SupportedWeighingParameters));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(SupportedPeripherals));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(SupportedSmartsensDevice));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(IntervalWeighingPeriod));
            hashCode = hashCode * 23 + IsTimedDynamicWeighingCapable.GetHashCode();
            hashCode = hashCode * 23 + SupportsDosing.GetHashCode();
            return hashCode;
        }
        #endregion

        /// <summary>
        /// The MTDV data hierarchy id. An application could use this value to serialize the actual object type on the client.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Gets object parameters to serialize them.
        /// </summary>
        /// <param name="writer">Provides methods to serialize.</param>
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
           writer.Write(IsLegalForTrade);
           writer.Write(VerificationScaleInterval);
           writer.Write(IsAlibiMemoryEnabled);
           writer.Write(AlibiMemoryRetentionPeriod);
           writer.Write(InclinometerType);
           writer.Write(IsLevellingWarningModeReadOnly);
           writer.Write(HasDynamicWeighing);
           writer.Write(HasMinWeighConfigured);
           writer.Write(HasEsDetection);
           writer.Write(HasStatusLight);
            writer.Write(SupportedUnits,30);
           writer.Write(DoorCapabilities);
           writer.Write(AdjustmentAndTestCapabilities);
           writer.Write(SupportedWeighingParameters);
           writer.Write(SupportedPeripherals);
            writer.Write(SupportedSmartsensDevice,20);
           writer.Write(IntervalWeighingPeriod);
           writer.Write(IsTimedDynamicWeighingCapable);
           writer.Write(SupportsDosing);
        }

        /// <summary>
        /// Sets object parameters after they were deserialized.
        /// </summary>
        /// <param name="reader">Provides methods to deserialize.</param>
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            IsLegalForTrade = reader.ReadBool();
            VerificationScaleInterval = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
            IsAlibiMemoryEnabled = reader.ReadBool();
            AlibiMemoryRetentionPeriod = reader.ReadInt32();
            InclinometerType = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerType>();
            IsLevellingWarningModeReadOnly = reader.ReadBool();
            HasDynamicWeighing = reader.ReadBool();
            HasMinWeighConfigured = reader.ReadBool();
            HasEsDetection = reader.ReadBool();
            HasStatusLight = reader.ReadBool();
            SupportedUnits = reader.ReadArray<PRIRONOR.DaVinci.LabXContracts.Midl.SupportedUnit>();
            DoorCapabilities = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.DoorCapabilities>();
            AdjustmentAndTestCapabilities = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentAndTestCapabilities>();
            SupportedWeighingParameters = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.SupportedWeighingParameters>();
            SupportedPeripherals = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.SupportedPeripherals>();
            SupportedSmartsensDevice = reader.ReadArray<PRIRONOR.DaVinci.LabXContracts.Midl.SupportedSmartsensDevice>();
            IntervalWeighingPeriod = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
            IsTimedDynamicWeighingCapable = reader.ReadBool();
            SupportsDosing = reader.ReadBool();
        }
        #endregion
    }
}
