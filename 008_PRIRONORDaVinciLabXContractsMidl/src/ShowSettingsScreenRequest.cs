namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    public class ShowSettingsScreenRequest : ShowLabXWindowRequestBase, ICustomSerializable {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.Permission[] UserPermissions {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            ShowSettingsScreenRequest lstrC_ShowSettingsScreenRequest = (obj as ShowSettingsScreenRequest);
            if ((lstrC_ShowSettingsScreenRequest == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(lstrC_ShowSettingsScreenRequest);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ShowSettingsScreenRequest typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!base.Equals((ShowLabXWindowRequestBase)typedObject)) {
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
                        + HashCodeHelper.GetHashCode(this.UserPermissions));
            return iHashCode;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId {
            get {
                return 15;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer) {
            base.GetObjectData(writer);
            writer.WriteEnums(this.UserPermissions, 127);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader) {
            base.SetObjectData(reader);
            this.UserPermissions = reader.ReadArrayEnum<PRIRONOR.DaVinci.LabXContracts.Midl.Permission>();
        }
    }
}
