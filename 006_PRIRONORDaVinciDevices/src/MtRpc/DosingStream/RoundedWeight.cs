namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer; 
    using PRIRONOR.Spectra.BaseFramework;

    public class RoundedWeight : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float Value{ get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Stable{ get; set; }


        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as RoundedWeight;

            if (typedObject == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RoundedWeight typedObject)
        {

            if (typedObject == null)
            {
                return false;
            }


            if (this.Value != typedObject.Value)
            {
                return false;
            }

            if (this.Stable != typedObject.Stable)
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode = 17;

            hashCode = (hashCode * 23) + Value.GetHashCode();
            hashCode = (hashCode * 23) + Stable.GetHashCode();

            return hashCode;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            
            writer.Write(this.Value);
            writer.Write(this.Stable);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            
            this.Value = reader.ReadFloat32();
            this.Stable = reader.ReadBool();
        }

    }
}
