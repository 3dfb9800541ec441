using JetBrains.Annotations;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.Common
{
    /// <summary>
    /// Date of a measurement
    /// </summary>
    [UsedImplicitly]
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class SensorDate : ICustomSerializable
	{
		/// <summary>
		/// Year.
		/// </summary>
		///
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.UInt16 Year { get; set; }
		/// <summary>
		/// Month.
		/// </summary>
		///
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Byte Month { get; set; }
		/// <summary>
		/// Day.
		/// </summary>
		///
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public System.Byte Day { get; set; }

		/// <summary>
		/// Compares two objects of the same type for equality
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
		{
			var newObj = obj as SensorDate;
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
		protected bool Equals(SensorDate typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!Year.Equals(typedObject.Year))
			{
				return false;
			}

			if (!Month.Equals(typedObject.Month))
			{
				return false;
			}

			if (!Day.Equals(typedObject.Day))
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

				hashCode = hashCode*23 + Year.GetHashCode();
				hashCode = hashCode*23 + Month.GetHashCode();
				hashCode = hashCode*23 + Day.GetHashCode();

				return hashCode;
			}
		}

        ///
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
		 	writer.Write(Year);
		 	writer.Write(Month);
		 	writer.Write(Day);
		 }

		/// <summary>
		/// <see cref="ICustomSerializable.SetObjectData"/>
		/// </summary>
		[UsedImplicitly]
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			// Reading all values in order
			Year = reader.ReadUInt16();
			Month = reader.ReadUInt8();
			Day = reader.ReadUInt8();
		}
	}
}
