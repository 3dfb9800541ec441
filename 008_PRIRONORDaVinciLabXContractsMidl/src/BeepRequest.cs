namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    public class BeepRequest : ICustomSerializable {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int DurationInMilliseconds {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            BeepRequest lstrC_BeepRequest = (obj as BeepRequest);
            if ((lstrC_BeepRequest == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(lstrC_BeepRequest);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(BeepRequest typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!(this.DurationInMilliseconds == typedObject.DurationInMilliseconds)) {
                return false;
            }
            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int iHashCode = 17;
            iHashCode = ((iHashCode * 23) 
                        + this.DurationInMilliseconds.GetHashCode());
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
            writer.Write(this.DurationInMilliseconds);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader) {
            this.DurationInMilliseconds = reader.ReadInt32();
        }
    }
}
