namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    
    public class LabXUserMessage : LabXWindowContent, PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
        
        public LabXUserMessage() {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Icon {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Caption {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Message {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.ScreenColor MessageBackgroundColor {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.ScreenColor MessageTextColor {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            LabXUserMessage typedObject = (obj as LabXUserMessage);
            
            if ((typedObject == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXUserMessage typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if ((base.Equals(typedObject) == false)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.Icon, typedObject.Icon) == false)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.Caption, typedObject.Caption) == false)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.Message, typedObject.Message) == false)) {
                return false;
            }
            if ((this.MessageBackgroundColor != typedObject.MessageBackgroundColor)) {
                return false;
            }
            if ((this.MessageTextColor != typedObject.MessageTextColor)) {
                return false;
            }
            return true;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hashCode = 17;
            hashCode = ((hashCode * 23) + base.GetHashCode());
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.Icon));
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.Caption));
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.Message));
            hashCode = ((hashCode * 23) + this.MessageBackgroundColor.GetHashCode());
            hashCode = ((hashCode * 23) + this.MessageTextColor.GetHashCode());
            return hashCode;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId {
            get {
                return ((byte)(3));
            }
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer) {
            base.GetObjectData(writer);
            writer.Write(this.Icon, 1024);
            writer.Write(this.Caption, 1024);
            writer.Write(this.Message, 4095);
            writer.Write(this.MessageBackgroundColor);
            writer.Write(this.MessageTextColor);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            base.SetObjectData(reader);
            this.Icon = reader.ReadString();
            this.Caption = reader.ReadString();
            this.Message = reader.ReadString();
            this.MessageBackgroundColor = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.ScreenColor>();
            this.MessageTextColor = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.ScreenColor>();
        }
    }
}
