using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Inclinometer.Generated
{
    public class Tilt : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Single X { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Single Y { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
	        var typedObject = obj as Tilt;
            if(typedObject == null)
            {
                return false;
            }
            if(ReferenceEquals(this, obj))
            {
                return true;
            }
	        return Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(Tilt typedObject)
        {
	        if(typedObject == null)
            {
                return false;
            }
            if(!X.Equals(typedObject.X))
            {
                return false;
            }
            if(!Y.Equals(typedObject.Y))
            {
                return false;
            }
            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + X.GetHashCode();
            hash = hash * 23 + Y.GetHashCode();
	        return hash;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId {
            get { return 0; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(X);
            writer.Write(Y);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            X = reader.ReadFloat32();
            Y = reader.ReadFloat32();
        }

    }
}
