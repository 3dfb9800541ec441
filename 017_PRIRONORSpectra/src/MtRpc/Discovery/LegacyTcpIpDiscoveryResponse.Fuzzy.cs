namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    using System.CodeDom.Compiler;

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
    public partial class LegacyTcpIpDiscoveryResponse : LegacyDiscoveryResponse
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public ushort Port
        {
            [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
            get;

            [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")] set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as LegacyTcpIpDiscoveryResponse;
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

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        protected bool Equals(LegacyTcpIpDiscoveryResponse typedObject)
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

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 17;
                hash = hash * 23 + base.GetHashCode();
                hash = hash * 23 + Port.GetHashCode();
                return hash;
            }
        }


        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public override byte HierarchyId
        {
            [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
            get
            {
                return 1;
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public override void GetObjectData(Serializer.SerializerWriter writer)
        {
            base.GetObjectData(writer);
            writer.Write(Port);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public override void SetObjectData(Serializer.SerializerReader reader)
        {
            base.SetObjectData(reader);
            Port = reader.ReadUInt16();
        }

    }
}
