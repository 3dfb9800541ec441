using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MineZo.Discovery
{
    public class LegacyDiscoveryResponse : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public String HostId { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public String Scheme { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public override Boolean Equals(Object obj)
        {
            LegacyDiscoveryResponse typedObject = obj as LegacyDiscoveryResponse;
			
			if (typedObject == null)
	        {
		        return false;
	        }
	        
            return ReferenceEquals(this, obj) || Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        protected Boolean Equals(LegacyDiscoveryResponse typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!EqualsHelper.Equals<String>(HostId, typedObject.HostId))
            {
                return false;
            }
            if (!EqualsHelper.Equals<String>(Scheme, typedObject.Scheme))
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 hashCode = 17;
                hashCode = (hashCode * 23) + HostId.GetHashCode();
                hashCode = (hashCode * 23) + Scheme.GetHashCode();

                return hashCode;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public virtual Byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(HostId, 32);
            writer.Write(Scheme, 5);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            HostId = reader.ReadString();
            Scheme = reader.ReadString();
        }
    }
}
