namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DosingData : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string HeadId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingPosition DosingPosition { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal DosingPositionInMillimeter { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool MoveToSafePosAfterDosing { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.MassValue TargetWeight { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.MassValue UpperTolerance { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.MassValue LowerTolerance { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            DosingData typedObject = obj as DosingData;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.HeadId, typedObject.HeadId))
            {
                return false;
            }

            if (this.DosingPosition != typedObject.DosingPosition)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.DosingPositionInMillimeter, typedObject.DosingPositionInMillimeter))
            {
                return false;
            }

            if (this.MoveToSafePosAfterDosing != typedObject.MoveToSafePosAfterDosing)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.TargetWeight, typedObject.TargetWeight))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.UpperTolerance, typedObject.UpperTolerance))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.LowerTolerance, typedObject.LowerTolerance))
            {
                return false;
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.HeadId);
            hash = hash * 23 + this.DosingPosition.GetHashCode();
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.DosingPositionInMillimeter);
            hash = hash * 23 + this.MoveToSafePosAfterDosing.GetHashCode();
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TargetWeight);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.UpperTolerance);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.LowerTolerance);

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.HeadId, 1024);
            writer.Write(this.DosingPosition);
            writer.Write(this.DosingPositionInMillimeter);
            writer.Write(this.MoveToSafePosAfterDosing);
            writer.Write(this.TargetWeight);
            writer.Write(this.UpperTolerance);
            writer.Write(this.LowerTolerance);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.HeadId = reader.ReadString();
            this.DosingPosition = reader.ReadEnum<global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingPosition>();
            this.DosingPositionInMillimeter = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
            this.MoveToSafePosAfterDosing = reader.ReadBool();
            this.TargetWeight = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
            this.UpperTolerance = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
            this.LowerTolerance = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
        }
    }
}

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class StaticDetectData : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Active { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal ThresholdInMilligram { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IncludeWeighingError { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.ViolationAction ViolationAction { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            StaticDetectData typedObject = obj as StaticDetectData;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(global::PRIRONOR.DaVinci.LabXContracts.Midl.StaticDetectData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.Active != typedObject.Active)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.ThresholdInMilligram, typedObject.ThresholdInMilligram))
            {
                return false;
            }

            if (this.IncludeWeighingError != typedObject.IncludeWeighingError)
            {
                return false;
            }

            if (this.ViolationAction != typedObject.ViolationAction)
            {
                return false;
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.Active.GetHashCode();
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.ThresholdInMilligram);
            hash = hash * 23 + this.IncludeWeighingError.GetHashCode();
            hash = hash * 23 + this.ViolationAction.GetHashCode();

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.Active);
            writer.Write(this.ThresholdInMilligram);
            writer.Write(this.IncludeWeighingError);
            writer.Write(this.ViolationAction);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.Active = reader.ReadBool();
            this.ThresholdInMilligram = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
            this.IncludeWeighingError = reader.ReadBool();
            this.ViolationAction = reader.ReadEnum<global::PRIRONOR.DaVinci.LabXContracts.Midl.ViolationAction>();
        }
    }
}

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class ToleranceData : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal NominalValueInGram { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal T1PlusValueInGram { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal T1MinusValueInGram { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            ToleranceData typedObject = obj as ToleranceData;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(global::PRIRONOR.DaVinci.LabXContracts.Midl.ToleranceData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.NominalValueInGram, typedObject.NominalValueInGram))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.T1PlusValueInGram, typedObject.T1PlusValueInGram))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.T1MinusValueInGram, typedObject.T1MinusValueInGram))
            {
                return false;
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.NominalValueInGram);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.T1PlusValueInGram);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.T1MinusValueInGram);

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.NominalValueInGram);
            writer.Write(this.T1PlusValueInGram);
            writer.Write(this.T1MinusValueInGram);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.NominalValueInGram = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
            this.T1PlusValueInGram = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
            this.T1MinusValueInGram = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
        }
    }
}

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class WeighingHardkeyConfigurationData : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ZeroKeyEnabled { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool TareKeyEnabled { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            WeighingHardkeyConfigurationData typedObject = obj as WeighingHardkeyConfigurationData;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(global::PRIRONOR.DaVinci.LabXContracts.Midl.WeighingHardkeyConfigurationData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.ZeroKeyEnabled != typedObject.ZeroKeyEnabled)
            {
                return false;
            }

            if (this.TareKeyEnabled != typedObject.TareKeyEnabled)
            {
                return false;
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.ZeroKeyEnabled.GetHashCode();
            hash = hash * 23 + this.TareKeyEnabled.GetHashCode();

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.ZeroKeyEnabled);
            writer.Write(this.TareKeyEnabled);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.ZeroKeyEnabled = reader.ReadBool();
            this.TareKeyEnabled = reader.ReadBool();
        }
    }
}

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class StartDosingRequest : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.InstructionLinesData VialPlacementInstructionLines { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.SubstanceType SubstanceType { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingData Dosing { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.StaticDetectData StaticDetect { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.LabXSmartTrac SmartTrac { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IonizerEnabled { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool VialPlacementEnabled { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            StartDosingRequest typedObject = obj as StartDosingRequest;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(global::PRIRONOR.DaVinci.LabXContracts.Midl.StartDosingRequest typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.VialPlacementInstructionLines, typedObject.VialPlacementInstructionLines))
            {
                return false;
            }

            if (this.SubstanceType != typedObject.SubstanceType)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.Dosing, typedObject.Dosing))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.StaticDetect, typedObject.StaticDetect))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.SmartTrac, typedObject.SmartTrac))
            {
                return false;
            }

            if (this.IonizerEnabled != typedObject.IonizerEnabled)
            {
                return false;
            }

            if (this.VialPlacementEnabled != typedObject.VialPlacementEnabled)
            {
                return false;
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.VialPlacementInstructionLines);
            hash = hash * 23 + this.SubstanceType.GetHashCode();
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Dosing);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.StaticDetect);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.SmartTrac);
            hash = hash * 23 + this.IonizerEnabled.GetHashCode();
            hash = hash * 23 + this.VialPlacementEnabled.GetHashCode();

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.VialPlacementInstructionLines);
            writer.Write(this.SubstanceType);
            writer.Write(this.Dosing);
            writer.Write(this.StaticDetect);
            writer.Write(this.SmartTrac);
            writer.Write(this.IonizerEnabled);
            writer.Write(this.VialPlacementEnabled);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.VialPlacementInstructionLines = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.InstructionLinesData>();
            this.SubstanceType = reader.ReadEnum<global::PRIRONOR.DaVinci.LabXContracts.Midl.SubstanceType>();
            this.Dosing = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingData>();
            this.StaticDetect = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.StaticDetectData>();
            this.SmartTrac = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.LabXSmartTrac>();
            this.IonizerEnabled = reader.ReadBool();
            this.VialPlacementEnabled = reader.ReadBool();
        }
    }
}

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class StartDosingAnswer : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingStartResultState ResultState { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            StartDosingAnswer typedObject = obj as StartDosingAnswer;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(global::PRIRONOR.DaVinci.LabXContracts.Midl.StartDosingAnswer typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.ResultState != typedObject.ResultState)
            {
                return false;
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.ResultState.GetHashCode();

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.ResultState);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.ResultState = reader.ReadEnum<global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingStartResultState>();
        }
    }
}

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DosingHeadData : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] HeadId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] HeadDataBlock1 { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] HeadDataBlock2 { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            DosingHeadData typedObject = obj as DosingHeadData;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(global::PRIRONOR.DaVinci.LabXContracts.Midl.DosingHeadData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<byte>(this.HeadId, typedObject.HeadId))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<byte>(this.HeadDataBlock1, typedObject.HeadDataBlock1))
            {
                return false;
            }

            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<byte>(this.HeadDataBlock2, typedObject.HeadDataBlock2))
            {
                return false;
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<byte>(this.HeadId);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<byte>(this.HeadDataBlock1);
            hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<byte>(this.HeadDataBlock2);

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.HeadId, 4);
            writer.Write(this.HeadDataBlock1, 128);
            writer.Write(this.HeadDataBlock2, 128);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.HeadId = reader.ReadArrayUInt8();
            this.HeadDataBlock1 = reader.ReadArrayUInt8();
            this.HeadDataBlock2 = reader.ReadArrayUInt8();
        }
    }
}
