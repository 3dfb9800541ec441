namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    
    public class LabXColumn : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
        
        public LabXColumn() {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.ColumnType ColumnType {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.Alignment Alignment {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int WidthRatio {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            LabXColumn typedObject = (obj as LabXColumn);
            
            if ((typedObject == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXColumn typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if ((this.ColumnType != typedObject.ColumnType)) {
                return false;
            }
            if ((this.Alignment != typedObject.Alignment)) {
                return false;
            }
            if ((this.WidthRatio != typedObject.WidthRatio)) {
                return false;
            }
            return true;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hashCode = 17;
            hashCode = ((hashCode * 23) + this.ColumnType.GetHashCode());
            hashCode = ((hashCode * 23) + this.Alignment.GetHashCode());
            hashCode = ((hashCode * 23) + this.WidthRatio.GetHashCode());
            return hashCode;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId {
            get {
                return ((byte)(0));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer) {
            writer.Write(this.ColumnType);
            writer.Write(this.Alignment);
            writer.Write(this.WidthRatio);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            this.ColumnType = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.ColumnType>();
            this.Alignment = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.Alignment>();
            this.WidthRatio = reader.ReadInt32();
        }
    }
}
