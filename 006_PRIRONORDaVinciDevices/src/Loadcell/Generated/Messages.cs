using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    public class CustomUnitData : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public CustomUnitFormula Formula { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public CustomUnitRounding Rounding { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Factor { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Offset { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Step { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Name { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as CustomUnitData;
            if (typedObject == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(CustomUnitData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            
            if (this.Formula != typedObject.Formula)
            {
                return false;
            }
            
            if (this.Rounding != typedObject.Rounding)
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.Factor, typedObject.Factor))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.Offset, typedObject.Offset))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.Step, typedObject.Step))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.Name, typedObject.Name))
            {
                return false;
            }
            
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Formula.GetHashCode();
            hash = hash * 23 + Rounding.GetHashCode();
            hash = hash * 23 + HashCodeHelper.GetHashCode(Factor);
            hash = hash * 23 + HashCodeHelper.GetHashCode(Offset);
            hash = hash * 23 + HashCodeHelper.GetHashCode(Step);
            hash = hash * 23 + HashCodeHelper.GetHashCode(Name);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Formula);
            writer.Write(Rounding);
            writer.Write(Factor, 20);
            writer.Write(Offset, 20);
            writer.Write(Step, 20);
            writer.Write(Name, 6);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Formula = reader.ReadEnum<CustomUnitFormula>();
            Rounding = reader.ReadEnum<CustomUnitRounding>();
            Factor = reader.ReadString();
            Offset = reader.ReadString();
            Step = reader.ReadString();
            Name = reader.ReadString();
        }
    
        public CustomUnitData()
        {
        }
        public CustomUnitData(CustomUnitData customUnitData)
        {
            Formula = customUnitData.Formula;
            Rounding = customUnitData.Rounding;
            Factor = customUnitData.Factor;
            Offset = customUnitData.Offset;
            Step = customUnitData.Step;
            Name = customUnitData.Name;
        }

    }
    public class BridgeHardware : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String BridgeType { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String BridgeSubType { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String TdNumber { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String SerialNumber { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String LoadcellId { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as BridgeHardware;
            if (typedObject == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(BridgeHardware typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.BridgeType, typedObject.BridgeType))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.BridgeSubType, typedObject.BridgeSubType))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.TdNumber, typedObject.TdNumber))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.SerialNumber, typedObject.SerialNumber))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.LoadcellId, typedObject.LoadcellId))
            {
                return false;
            }
            
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(BridgeType);
            hash = hash * 23 + HashCodeHelper.GetHashCode(BridgeSubType);
            hash = hash * 23 + HashCodeHelper.GetHashCode(TdNumber);
            hash = hash * 23 + HashCodeHelper.GetHashCode(SerialNumber);
            hash = hash * 23 + HashCodeHelper.GetHashCode(LoadcellId);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(BridgeType, 18);
            writer.Write(BridgeSubType, 14);
            writer.Write(TdNumber, 25);
            writer.Write(SerialNumber, 12);
            writer.Write(LoadcellId, 12);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            BridgeType = reader.ReadString();
            BridgeSubType = reader.ReadString();
            TdNumber = reader.ReadString();
            SerialNumber = reader.ReadString();
            LoadcellId = reader.ReadString();
        }
    
        public BridgeHardware()
        {
        }
    }
    public class RangeData : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int32 DecimalPlaces { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Min { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Max { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 Step { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int16 Anchor { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as RangeData;
            if (typedObject == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RangeData typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            
            if (this.DecimalPlaces != typedObject.DecimalPlaces)
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.Min, typedObject.Min))
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.Max, typedObject.Max))
            {
                return false;
            }
            
            if (this.Step != typedObject.Step)
            {
                return false;
            }
            
            if (this.Anchor != typedObject.Anchor)
            {
                return false;
            }
            
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + DecimalPlaces.GetHashCode();
            hash = hash * 23 + HashCodeHelper.GetHashCode(Min);
            hash = hash * 23 + HashCodeHelper.GetHashCode(Max);
            hash = hash * 23 + Step.GetHashCode();
            hash = hash * 23 + Anchor.GetHashCode();
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(DecimalPlaces);
            writer.Write(Min, 20);
            writer.Write(Max, 20);
            writer.Write(Step);
            writer.Write(Anchor);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            DecimalPlaces = reader.ReadInt32();
            Min = reader.ReadString();
            Max = reader.ReadString();
            Step = reader.ReadUInt16();
            Anchor = reader.ReadInt16();
        }
    
        public RangeData()
        {
        }
    }
}
