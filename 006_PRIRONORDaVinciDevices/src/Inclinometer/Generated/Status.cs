using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Inclinometer.Generated
{
    public class Status : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Boolean Level { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Boolean Backlight { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Boolean ErrorFlag { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Tilt Tilt { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
	        var typedObject = obj as Status;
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
        protected bool Equals(Status typedObject)
        {
	        if(typedObject == null)
            {
                return false;
            }
            if(!Level.Equals(typedObject.Level))
            {
                return false;
            }
            if(!Backlight.Equals(typedObject.Backlight))
            {
                return false;
            }
            if(!ErrorFlag.Equals(typedObject.ErrorFlag))
            {
                return false;
            }
            if(!EqualsHelper.Equals(Tilt, typedObject.Tilt))
            {
                return false;
            }
            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + Level.GetHashCode();
            hash = hash * 23 + Backlight.GetHashCode();
            hash = hash * 23 + ErrorFlag.GetHashCode();
            hash = hash * 23 + HashCodeHelper.GetHashCode(Tilt);
	        return hash;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId {
            get { return 0; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Level);
            writer.Write(Backlight);
            writer.Write(ErrorFlag);
            writer.Write(Tilt);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Level = reader.ReadBool();
            Backlight = reader.ReadBool();
            ErrorFlag = reader.ReadBool();
            Tilt = reader.Read<Tilt>();
        }

    }
}
