namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System;
    using System.CodeDom.Compiler;
    
    public class SetFlyInStateRequest : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
        
        public SetFlyInStateRequest() {
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.FlyInHandle FlyInHandle {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState FlyInState {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsLocked {
            get;
            set;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            SetFlyInStateRequest typedObject = (obj as SetFlyInStateRequest);
            
            if ((typedObject == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            return this.Equals(typedObject);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SetFlyInStateRequest typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if ((this.FlyInHandle != typedObject.FlyInHandle)) {
                return false;
            }
            if ((this.FlyInState != typedObject.FlyInState)) {
                return false;
            }
            if ((this.IsLocked != typedObject.IsLocked)) {
                return false;
            }
            return true;
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int hashCode = 17;
            hashCode = ((hashCode * 23) + this.FlyInHandle.GetHashCode());
            hashCode = ((hashCode * 23) + this.FlyInState.GetHashCode());
            hashCode = ((hashCode * 23) + this.IsLocked.GetHashCode());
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
            writer.Write(this.FlyInHandle);
            writer.Write(this.FlyInState);
            writer.Write(this.IsLocked);
        }
        
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            this.FlyInHandle = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.FlyInHandle>();
            this.FlyInState = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.FlyInState>();
            this.IsLocked = reader.ReadBool();
        }
    }
}
