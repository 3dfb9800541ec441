using System.CodeDom.Compiler;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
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
	public class TareWeightResult : ICustomSerializable
	{
		// memberAttributes
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public TareWeight TareWeight
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public SensorTimestamp TareTimestamp
		{
			get;
			set;
		}

		// _equatable
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			// try to cast
			var typedObject = obj as TareWeightResult;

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
		protected bool Equals(TareWeightResult typedObject)
		{
			// failed
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals(TareWeight, typedObject.TareWeight))
			{
				return false;
			}

			if (!EqualsHelper.Equals(TareTimestamp, typedObject.TareTimestamp))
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
			hash = (hash * 23) + HashCodeHelper.GetHashCode(TareWeight);
			hash = (hash * 23) + HashCodeHelper.GetHashCode(TareTimestamp);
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
			writer.Write(TareWeight);
			writer.Write(TareTimestamp);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			TareWeight = reader.Read<TareWeight>();
			TareTimestamp = reader.Read<SensorTimestamp>();
		}
	}
}
