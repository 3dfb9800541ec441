using System.CodeDom.Compiler;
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
	public class SensorValues : ICustomSerializable
	{
		// memberAttributes
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public float[] Temperature
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public float[] Humidity
		{
			get;
			set;
		}

		// _equatable
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			// try to cast
			var typedObject = obj as SensorValues;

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
		protected bool Equals(SensorValues typedObject)
		{
			// failed
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals<float>(Temperature, typedObject.Temperature))
			{
				return false;
			}

			if (!EqualsHelper.Equals<float>(Humidity, typedObject.Humidity))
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
			hash = (hash * 23) + HashCodeHelper.GetHashCode(Temperature);
			hash = (hash * 23) + HashCodeHelper.GetHashCode(Humidity);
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
			writer.Write(Temperature, 8);
			writer.Write(Humidity, 8);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			Temperature = reader.ReadArrayFloat32();
			Humidity = reader.ReadArrayFloat32();
		}
	}
}
