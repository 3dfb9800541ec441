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
	public class RoundedWeight : ICustomSerializable
	{
		// memberAttributes
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string Value
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ushort RangeIndex
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeightStatus Status
		{
			get;
			set;
		}

		// _equatable
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			// try to cast
			var typedObject = obj as RoundedWeight;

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
		protected bool Equals(RoundedWeight typedObject)
		{
			// failed
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals(Value, typedObject.Value))
			{
				return false;
			}

			if (RangeIndex != typedObject.RangeIndex)
			{
				return false;
			}

			if (Status != typedObject.Status)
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
			hash = (hash * 23) + HashCodeHelper.GetHashCode(Value);
			hash = (hash * 23) + RangeIndex.GetHashCode();
			hash = (hash * 23) + Status.GetHashCode();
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
			writer.Write(Value, 12);
			writer.Write(RangeIndex);
			writer.Write(Status);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			Value = reader.ReadString();
			RangeIndex = reader.ReadUInt16();
			Status = reader.ReadEnum<WeightStatus>();
		}
	}
}
