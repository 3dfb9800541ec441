namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    
    public class LabXRow : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
        
        public LabXRow() {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string[] Fields {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsSelected {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            LabXRow typedObject = (obj as LabXRow);
            
            if ((typedObject == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXRow typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.Fields, typedObject.Fields) == false)) {
                return false;
            }
            if ((this.IsSelected != typedObject.IsSelected)) {
                return false;
            }
            return true;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hashCode = 17;
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.Fields));
            hashCode = ((hashCode * 23) + this.IsSelected.GetHashCode());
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
            writer.Write(this.Fields, 1024, 10);
            writer.Write(this.IsSelected);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            this.Fields = reader.ReadArrayString();
            this.IsSelected = reader.ReadBool();
        }
    }
}
