namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    public class DefineDosingPositionCompletedNotification : ICustomSerializable {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcDecimal PositionInMillimeter {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string WindowId {
            get;
            set;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj) {
            DefineDosingPositionCompletedNotification lstrC_DefineDosingPositionCompletedNotification = (obj as DefineDosingPositionCompletedNotification);
            if ((lstrC_DefineDosingPositionCompletedNotification == null)) {
                return false;
            }
            if (object.ReferenceEquals(this, obj)) {
                return true;
            }
            return this.Equals(lstrC_DefineDosingPositionCompletedNotification);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DefineDosingPositionCompletedNotification typedObject) {
            if ((typedObject == null)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.PositionInMillimeter, typedObject.PositionInMillimeter)) {
                return false;
            }
            if (!EqualsHelper.Equals(this.WindowId, typedObject.WindowId)) {
                return false;
            }
            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode() {
            int iHashCode = 17;
            iHashCode = ((iHashCode * 23) 
                        + HashCodeHelper.GetHashCode(this.PositionInMillimeter));
            iHashCode = ((iHashCode * 23) 
                        + HashCodeHelper.GetHashCode(this.WindowId));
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
            writer.Write((ICustomSerializable)this.PositionInMillimeter);
            writer.Write(this.WindowId, 1024);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader) {
            this.PositionInMillimeter = reader.Read<RpcDecimal>();
            this.WindowId = reader.ReadString();
        }
    }
}
