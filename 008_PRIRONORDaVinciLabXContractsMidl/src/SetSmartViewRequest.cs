namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    public class SetSmartViewRequest : ICustomSerializable {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsSwitchedOff {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            SetSmartViewRequest lstrC_SetSmartViewRequest = (obj as SetSmartViewRequest);
            if ((lstrC_SetSmartViewRequest == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(lstrC_SetSmartViewRequest);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SetSmartViewRequest typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!(this.IsSwitchedOff == typedObject.IsSwitchedOff)) {
                return false;
            }
            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int iHashCode = 17;
            iHashCode = ((iHashCode * 23) 
                        + this.IsSwitchedOff.GetHashCode());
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
            writer.Write(this.IsSwitchedOff);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader) {
            this.IsSwitchedOff = reader.ReadBool();
        }
    }
}
