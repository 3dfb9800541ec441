using JetBrains.Annotations;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing
{
    /// <summary>
    /// Weight with its unit
    /// </summary>
    [UsedImplicitly]
    public class WeightValue : ICustomSerializable
	{
	    public WeightValue() { }

        public WeightValue(WeightValue config)
        {
            Weight = config.Weight;
            Unit = config.Unit;
        }

		/// <summary>
		/// Weight.
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	    public double Weight { get; set; }

		/// <summary>
		/// Weight unit.
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightUnit Unit { get; set; }

		/// <summary>
		/// Compares two objects of the same type for equality
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
		{
			var newObj = obj as WeightValue;
			if (newObj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

            return Equals(newObj);
        }

		/// <summary>
		/// Compares two objects of the same type for equality
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(WeightValue typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (Weight != typedObject.Weight)
			{
				return false;
			}

			if (Unit != typedObject.Unit)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the hashcode of this structure
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = 17;

				hashCode = hashCode*23 + Weight.GetHashCode();
				hashCode = hashCode*23 + Unit.GetHashCode();

				return hashCode;
			}
		}

		/// <see cref="ICustomSerializable.HierarchyId"/>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// <see cref="ICustomSerializable.GetObjectData"/>
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(SerializerWriter writer)
		{
			// Writing all values in order
			writer.Write(Weight);
			writer.Write(Unit);
		}

		/// <summary>
		/// <see cref="ICustomSerializable.SetObjectData"/>
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			// Reading all values in order
			Weight = reader.ReadFloat64();
			Unit = reader.ReadEnum<WeightUnit>();
		}
    }
}
