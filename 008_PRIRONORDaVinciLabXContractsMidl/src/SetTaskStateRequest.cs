namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    
    public class SetTaskStateRequest : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
        
        public SetTaskStateRequest() {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Text {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Icon {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.IconAnimation Animation {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            SetTaskStateRequest typedObject = (obj as SetTaskStateRequest);
            
            if ((typedObject == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SetTaskStateRequest typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.Text, typedObject.Text) == false)) {
                return false;
            }
            if ((EqualsHelper.Equals(this.Icon, typedObject.Icon) == false)) {
                return false;
            }
            if ((this.Animation != typedObject.Animation)) {
                return false;
            }
            return true;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hashCode = 17;
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.Text));
            hashCode = ((hashCode * 23) + HashCodeHelper.GetHashCode(this.Icon));
            hashCode = ((hashCode * 23) + this.Animation.GetHashCode());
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
            writer.Write(this.Text, 1024);
            writer.Write(this.Icon, 1024);
            writer.Write(this.Animation);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            this.Text = reader.ReadString();
            this.Icon = reader.ReadString();
            this.Animation = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.IconAnimation>();
        }
    }
}
