using System;
using System.CodeDom.Compiler;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    public class DiscoveryResponse : ICustomSerializable
    {
        private const string AddressSlotName = "RemoteAddressSlot";

        private readonly string _remoteAddress;

        /// <summary>This constructor is required for serialization.</summary>
        public DiscoveryResponse()
        {
            var slot = Thread.GetNamedDataSlot("RemoteAddressSlot");
            _remoteAddress = Thread.GetData(slot) as string;
            Thread.SetData(slot, null);
        }

        /// <summary>
        /// Gets the remote endpoint of the request which defines the IP-Address where the resources may be found.
        /// </summary>
        protected string RemoteAddress
        {
            get { return _remoteAddress; }
        }

        /// <summary>Gets the discovered Spectra node endpoint address.</summary>
        public Uri Address
        {
            get { return new Uri(string.Format("{0}://{1}", Scheme.ToUriScheme(), Target)); }
        }

        /// <summary>Gets the endpoint target which will be used to create the endpoint address.</summary>
        protected virtual string Target
        {
            get { return RemoteAddress; }
        }

        internal static void SetAddress(string address)
        {
            var slot = Thread.GetNamedDataSlot(AddressSlotName);
            Thread.SetData(slot, address);
        }

#region Serialization
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] public string HostId { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] public DiscoveryScheme Scheme { get; set; }
        #region Equality members

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] public override bool Equals(object obj)
		{
			var typedObject = obj as DiscoveryResponse;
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
		
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] protected bool Equals(DiscoveryResponse typedObject)
		{
			if (typedObject == null) {
				return false;
			}
			if (!EqualsHelper.Equals(this.HostId, typedObject.HostId)) {
				return false;
			}
			if (this.Scheme != typedObject.Scheme) {
				return false;
			}
			return true;
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = 17;
				hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(HostId);
				hashCode = hashCode * 23 + Scheme.GetHashCode();
				return hashCode;
			}
		}

		#endregion
		#region Custom serialization

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] public virtual byte HierarchyId
		{
			get { return 0; }
		}
		
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] public virtual void GetObjectData(SerializerWriter writer)
		{
			writer.Write(HostId, 32);
			writer.Write(Scheme);
		}
		
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] public virtual void SetObjectData(SerializerReader reader)
		{
			HostId = reader.ReadString();
			Scheme = reader.ReadEnum<DiscoveryScheme>();
		}

        #endregion
#endregion
    }
}
