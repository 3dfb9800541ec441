using JetBrains.Annotations;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing
{
    /// <summary>
    /// Properties of a weight value
    /// </summary>
    [UsedImplicitly]
    public class WeightProperties : ICustomSerializable
	{
		/// <summary>
		/// Legal for trade mode.
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LftMode Lft { get; set; }

		/// <summary>
		/// Stability flag.
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Stable { get; set; }

		/// <summary>
		/// Weight unit.
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightUnit Unit { get; set; }

		/// <summary>
		/// Gross weight negative flag.
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GrossWeightNegative { get; set; }

		/// <summary>
		/// Custom unit id.
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte CustomUnitId { get; set; }

		/// <summary>
		/// Compares two objects of the same type for equality
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
		{
			var newObj = obj as WeightProperties;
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
		protected bool Equals(WeightProperties typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (Lft != typedObject.Lft)
			{
				return false;
			}

			if (Stable != typedObject.Stable)
			{
				return false;
			}

			if (Unit != typedObject.Unit)
			{
				return false;
			}

			if (GrossWeightNegative != typedObject.GrossWeightNegative)
			{
				return false;
			}

			if (CustomUnitId != typedObject.CustomUnitId)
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

				hashCode = hashCode*23 + Lft.GetHashCode();
				hashCode = hashCode*23 + Stable.GetHashCode();
				hashCode = hashCode*23 + Unit.GetHashCode();
				hashCode = hashCode*23 + GrossWeightNegative.GetHashCode();
				hashCode = hashCode*23 + CustomUnitId.GetHashCode();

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
			writer.Write(Lft);
			writer.Write(Stable);
			writer.Write(Unit);
			writer.Write(GrossWeightNegative);
			writer.Write(CustomUnitId);
		}

		/// <summary>
		/// <see cref="ICustomSerializable.SetObjectData"/>
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			// Reading all values in order
			Lft = reader.ReadEnum<LftMode>();
			Stable = reader.ReadBool();
			Unit = reader.ReadEnum<WeightUnit>();
			GrossWeightNegative = reader.ReadBool();
			CustomUnitId = reader.ReadUInt8();
		}
	}
}
