namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    public class StatusBar : ICustomSerializable {

        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private static readonly System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> LabXButtonHierarchyFactories = new System.Collections.Generic.Dictionary<byte, System.Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> {
                {1, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXButton()},
                {2, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXShortcutButton()},
                {3, () => new PRIRONOR.DaVinci.LabXContracts.Midl.LabXStyledButton()}};
        
        public StatusBar() {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string StatusBarText {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.StatusBarDisplayMode StatusBarDisplayMode {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.LabXButton StatusBarButton {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int StatusBarFadeOutDelayTime {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            StatusBar typedObject = (obj as StatusBar);
            
            if ((typedObject == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(StatusBar typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.StatusBarText, typedObject.StatusBarText) == false)) {
                return false;
            }
            if ((this.StatusBarDisplayMode != typedObject.StatusBarDisplayMode)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.StatusBarButton, typedObject.StatusBarButton) == false)) {
                return false;
            }
            if ((this.StatusBarFadeOutDelayTime != typedObject.StatusBarFadeOutDelayTime)) {
                return false;
            }
            return true;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hashCode = 17;
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.StatusBarText));
            hashCode = ((hashCode * 23) + this.StatusBarDisplayMode.GetHashCode());
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.StatusBarButton));
            hashCode = ((hashCode * 23) + this.StatusBarFadeOutDelayTime.GetHashCode());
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
            writer.Write(this.StatusBarText, 1024);
            writer.Write(this.StatusBarDisplayMode);
            writer.Write(this.StatusBarButton);
            writer.Write(this.StatusBarFadeOutDelayTime);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            this.StatusBarText = reader.ReadString();
            this.StatusBarDisplayMode = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.StatusBarDisplayMode>();
            this.StatusBarButton = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.LabXButton>(PRIRONOR.DaVinci.LabXContracts.Midl.StatusBar.LabXButtonHierarchyFactories);
            this.StatusBarFadeOutDelayTime = reader.ReadInt32();
        }
    }
}
