using System.CodeDom.Compiler;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Infrastructure.Attributes;
using PRIRONOR.Spectra.MtRpc.Infrastructure.Data;
using PRIRONOR.Spectra.MtRpc.Infrastructure.Serializer;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base;
using PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base.Enum;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
	[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class NetWeightSample : ICustomSerializable
	{
		// memberAttributes
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RoundedWeight NetValue
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeightProperties Properties
		{
			get;
			set;
		}

		// _equatable
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			// try to cast
			var typedObject = obj as NetWeightSample;

			// failed
			if (typedObject == null)
			{
				// done
				return false;
			}

			// same?
			if (ReferenceEquals(this, obj))
			{
				// done
				return true;
			}

			// compare objects
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(NetWeightSample typedObject)
		{
			// failed
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals(NetValue, typedObject.NetValue))
			{
				return false;
			}

			if (!EqualsHelper.Equals(Properties, typedObject.Properties))
			{
				return false;
			}

			// success
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			// memberAttributes
			hash = (hash * 23) + HashCodeHelper.GetHashCode(NetValue);
			hash = (hash * 23) + HashCodeHelper.GetHashCode(Properties);
			return hash;
		}

		// hierarchy
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		// serialization
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(SerializerWriter writer)
		{
			writer.Write(NetValue);
			writer.Write(Properties);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			NetValue = reader.Read<RoundedWeight>();
			Properties = reader.Read<WeightProperties>();
		}
	}
}
