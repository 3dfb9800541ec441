namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    public class ShowManualOperationScreenRequest : ShowLabXWindowRequestBase, ICustomSerializable {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Id {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.Permission[] UserPermissions {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            ShowManualOperationScreenRequest lstrC_ShowManualOperationScreenRequest = (obj as ShowManualOperationScreenRequest);
            if ((lstrC_ShowManualOperationScreenRequest == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(lstrC_ShowManualOperationScreenRequest);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ShowManualOperationScreenRequest typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!base.Equals((ShowLabXWindowRequestBase)typedObject)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.Id, typedObject.Id)) {
                return false;
            }
            if (!EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.Permission>(this.UserPermissions, typedObject.UserPermissions)) {
                return false;
            }
            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int iHashCode = 17;
            iHashCode = ((iHashCode * 23) 
                        + base.GetHashCode());
            iHashCode = ((iHashCode * 23) 
                        + HashCodeHelper.GetHashCode(this.Id));
            iHashCode = ((iHashCode * 23) 
                        + HashCodeHelper.GetHashCode(this.UserPermissions));
            return iHashCode;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId {
            get {
                return 13;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer) {
            base.GetObjectData(writer);
            writer.Write(this.Id, 1024);
            writer.WriteEnums(this.UserPermissions, 127);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader) {
            base.SetObjectData(reader);
            this.Id = reader.ReadString();
            this.UserPermissions = reader.ReadArrayEnum<PRIRONOR.DaVinci.LabXContracts.Midl.Permission>();
        }
    }
}
