namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    public class LabXPropertyEditor : LabXWindowContent, PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private static readonly System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> LabXInputBoxHierarchyFactories = new System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> {
                {4, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXInputBox()},
                {5, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXButtonInputBox()},
                {6, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXTextInputBox()},
                {7, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXCheckInputBox()},
                {9, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXSelectionInputBox()},
                {10, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXNumericInputBox()},
                {11, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXTagSelectionInputBox()},
                {12, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXDateInputBox()},
                {13, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXTimeInputBox()},
                {14, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXMessageInputBox()}};
        
        public LabXPropertyEditor() {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.LabXInputBox[] Items {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int FocusIndex {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            LabXPropertyEditor typedObject = (obj as LabXPropertyEditor);
            
            if ((typedObject == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXPropertyEditor typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if ((base.Equals(typedObject) == false)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.Items, typedObject.Items) == false)) {
                return false;
            }
            if ((this.FocusIndex != typedObject.FocusIndex)) {
                return false;
            }
            return true;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hashCode = 17;
            hashCode = ((hashCode * 23) + base.GetHashCode());
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.Items));
            hashCode = ((hashCode * 23) + this.FocusIndex.GetHashCode());
            return hashCode;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId {
            get {
                return ((byte)(2));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer) {
            base.GetObjectData(writer);
            writer.Write(this.Items, 200);
            writer.Write(this.FocusIndex);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            base.SetObjectData(reader);
            this.Items = reader.ReadArray<PRIRONOR.DaVinci.LabXContracts.Midl.LabXInputBox>(PRIRONOR.DaVinci.LabXContracts.Midl.LabXPropertyEditor.LabXInputBoxHierarchyFactories);
            this.FocusIndex = reader.ReadInt32();
        }
    }
}
