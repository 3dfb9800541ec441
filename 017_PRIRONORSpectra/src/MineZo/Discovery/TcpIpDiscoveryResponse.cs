using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MineZo.Discovery
{
    public class TcpIpDiscoveryResponse : DiscoveryResponse, ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 Port { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            TcpIpDiscoveryResponse typedObject = obj as TcpIpDiscoveryResponse;
			
			if (typedObject == null)
	        {
		        return false;
	        }
	        
            return ReferenceEquals(this, obj) || Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected Boolean Equals(TcpIpDiscoveryResponse typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!base.Equals(typedObject))
            {
                return false;
            }

            if (Port != typedObject.Port)
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 hashCode = 17;
                hashCode = (hashCode * 23) + base.GetHashCode();
                hashCode = (hashCode * 23) + Port.GetHashCode();

                return hashCode;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Byte HierarchyId
        {
            get
            {
                return 1;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer)
        {
            base.GetObjectData(writer);
            writer.Write(Port);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader)
        {
            base.SetObjectData(reader);
            Port = reader.ReadUInt16();
        }

        public TcpIpDiscoveryResponse()
        {
            Scheme = DiscoveryScheme.TcpIp;
        }

        protected override String Target
        {
            get
            {
                return String.Format("{0}:{1}", RemoteAddress, Port);
            }
        }
    }
}
