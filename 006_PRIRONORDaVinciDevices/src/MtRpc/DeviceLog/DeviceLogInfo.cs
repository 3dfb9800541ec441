using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    public class DeviceLogInfo : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LogLevel Level { get; set;}
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 LoggerId { get; set;}
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String LogMessage { get; set;}

        #region Object overloads
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals (Object obj)
        {
            DeviceLogInfo typedObject = obj as DeviceLogInfo;
            if (typedObject == null)
            {
                return false;
            }
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            return this.Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals (DeviceLogInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (this.Level != typedObject.Level)
            {
                return false;
            }
            if (this.LoggerId != typedObject.LoggerId)
            {
                return false;
            }
            if (!EqualsHelper.Equals(this.LogMessage, typedObject.LogMessage))
            {
                return false;
            }
            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode ()
        {
            unchecked
            {
                Int32 hash = 17;           
                hash = hash * 23 + ((Object)this.Level).GetHashCode();
                hash = hash * 23 + this.LoggerId.GetHashCode();
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.LogMessage);
                return hash;
            }
        }
        #endregion

        #region ICustomSerializable overloads
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual Byte HierarchyId
        { 
            get
            {
                return 0;
            }
        }
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData (SerializerWriter writer)
        {
            writer.Write((Enum)this.Level);
            writer.Write(this.LoggerId);
            writer.Write(this.LogMessage, 100);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData (SerializerReader reader)
        {
            this.Level = reader.ReadEnum<LogLevel>();
            this.LoggerId = reader.ReadUInt16();
            this.LogMessage = reader.ReadString();
        }
        #endregion
    }
}
