namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    public class ShowAdjustmentExecutionUIRequest : ShowLabXWindowRequestBase, ICustomSerializable {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.LabXScreenTitleInfo TitleInfo {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            ShowAdjustmentExecutionUIRequest lstrC_ShowAdjustmentExecutionUIRequest = (obj as ShowAdjustmentExecutionUIRequest);
            if ((lstrC_ShowAdjustmentExecutionUIRequest == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(lstrC_ShowAdjustmentExecutionUIRequest);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ShowAdjustmentExecutionUIRequest typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!base.Equals((ShowLabXWindowRequestBase)typedObject)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.TitleInfo, typedObject.TitleInfo)) {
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
                        + HashCodeHelper.GetHashCode(this.TitleInfo));
            return iHashCode;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId {
            get {
                return 12;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer) {
            base.GetObjectData(writer);
            writer.Write(this.TitleInfo);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader) {
            base.SetObjectData(reader);
            this.TitleInfo = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.LabXScreenTitleInfo>();
        }
    }
}
