namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    public class LabXScreenTitleInfo : ICustomSerializable {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Title {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Subtitle {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            LabXScreenTitleInfo lstrC_LabXScreenTitleInfo = (obj as LabXScreenTitleInfo);
            if ((lstrC_LabXScreenTitleInfo == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(lstrC_LabXScreenTitleInfo);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXScreenTitleInfo typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.Title, typedObject.Title)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.Subtitle, typedObject.Subtitle)) {
                return false;
            }
            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int iHashCode = 17;
            iHashCode = ((iHashCode * 23) 
                        + HashCodeHelper.GetHashCode(this.Title));
            iHashCode = ((iHashCode * 23) 
                        + HashCodeHelper.GetHashCode(this.Subtitle));
            return iHashCode;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId {
            get {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer) {
            writer.Write(this.Title, 1024);
            writer.Write(this.Subtitle, 1024);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader) {
            this.Title = reader.ReadString();
            this.Subtitle = reader.ReadString();
        }
    }
}
