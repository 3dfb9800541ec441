using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated
{
    public class DeviceStateMsg : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 MsgId { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceStateLevel Level { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 Source { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 Event { get; set; }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Description { get; set; }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as DeviceStateMsg;
            if (typedObject == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DeviceStateMsg typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            
            if (this.MsgId != typedObject.MsgId)
            {
                return false;
            }
            
            if (this.Level != typedObject.Level)
            {
                return false;
            }
            
            if (this.Source != typedObject.Source)
            {
                return false;
            }
            
            if (this.Event != typedObject.Event)
            {
                return false;
            }
            
            if (!EqualsHelper.Equals(this.Description, typedObject.Description))
            {
                return false;
            }
            
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + MsgId.GetHashCode();
            hash = hash * 23 + Level.GetHashCode();
            hash = hash * 23 + Source.GetHashCode();
            hash = hash * 23 + Event.GetHashCode();
            hash = hash * 23 + HashCodeHelper.GetHashCode(Description);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(MsgId);
            writer.Write(Level);
            writer.Write(Source);
            writer.Write(Event);
            writer.Write(Description, 50);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            MsgId = reader.ReadUInt16();
            Level = reader.ReadEnum<DeviceStateLevel>();
            Source = reader.ReadUInt16();
            Event = reader.ReadUInt16();
            Description = reader.ReadString();
        }
    
        public DeviceStateMsg()
        {
        }
    }
}
namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated
{
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DeviceStateInvalidStateAckException : RpcException
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceStateInvalidStateAckException() : base(Id, "The acknowledged state change was not sent by this device") {}
    }
}
