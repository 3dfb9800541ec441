using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Contracts = PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// This file contains the generated AdjustmentSchedule class.
	/// </summary>
	public class AdjustmentSchedule : ICustomSerializable
    {
		#region Properties

		/// <summary>
		/// Gets or sets the start times.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTime[] StartTimes { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment runs on Monday.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExecuteOnMonday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment runs on Tuesday.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExecuteOnTuesday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment runs on Wednesday.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExecuteOnWednesday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment runs on Thursday.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExecuteOnThursday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment runs on Friday.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExecuteOnFriday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment runs on Saturday.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExecuteOnSaturday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment runs on Sunday.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExecuteOnSunday { get; set; }

		#endregion Properties

		#region General implementation

		/// <summary>
		/// Compares for equality with an object of the same type.
		/// </summary>
		/// <param name="obj">The object to compare with this instance.</param>
		/// <returns>True, if the two objects are equal, false otherwise.</returns>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			AdjustmentSchedule typedObject = obj as AdjustmentSchedule;
			if (typedObject == null)
			{
				return false;
			}

			if (object.ReferenceEquals(this, obj))
			{
				return true;
			}

			return this.Equals(typedObject);
		}

		/// <summary>
		/// Compares for equality with an object of the same type.
		/// </summary>
		/// <param name="typedObject">The typed object to compare with this instance.</param>
		/// <returns>True, if the two objects are equal, false otherwise.</returns>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(AdjustmentSchedule typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals<RpcDateTime>((IEnumerable<RpcDateTime>)this.StartTimes, (IEnumerable<RpcDateTime>)typedObject.StartTimes))
			{
				return false;
			}

			if (this.ExecuteOnMonday != typedObject.ExecuteOnMonday)
			{
				return false;
			}

			if (this.ExecuteOnTuesday != typedObject.ExecuteOnTuesday)
			{
				return false;
			}

			if (this.ExecuteOnWednesday != typedObject.ExecuteOnWednesday)
			{
				return false;
			}

			if (this.ExecuteOnThursday != typedObject.ExecuteOnThursday)
			{
				return false;
			}

			if (this.ExecuteOnFriday != typedObject.ExecuteOnFriday)
			{
				return false;
			}

			if (this.ExecuteOnSaturday != typedObject.ExecuteOnSaturday)
			{
				return false;
			}

			if (this.ExecuteOnSunday != typedObject.ExecuteOnSunday)
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures.</returns>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			unchecked // Overflow is fine, just wrap
			{
				int hash = 17;
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.StartTimes);
				hash = hash * 23 + this.ExecuteOnMonday.GetHashCode();
				hash = hash * 23 + this.ExecuteOnTuesday.GetHashCode();
				hash = hash * 23 + this.ExecuteOnWednesday.GetHashCode();
				hash = hash * 23 + this.ExecuteOnThursday.GetHashCode();
				hash = hash * 23 + this.ExecuteOnFriday.GetHashCode();
				hash = hash * 23 + this.ExecuteOnSaturday.GetHashCode();
				hash = hash * 23 + this.ExecuteOnSunday.GetHashCode();
				return hash;
			}
		}

		#endregion General implementation

		#region ICustomSerializable implementation

		/// <summary>
		/// Returns an unsigned byte that can be used as fourth byte in
		/// serialized object data. This byte is reserved for Spectra
		/// infrastructure to communicate hierarchical dependencies between
		/// types. Overriding this method in hand written code is not
		/// supported and might destabilize the product.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Inserts the members of this instance into the byte stream.
		/// </summary>
		/// <param name="writer">The writer instance.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when writer is null.</exception>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(this.StartTimes, 10);
			writer.Write(this.ExecuteOnMonday);
			writer.Write(this.ExecuteOnTuesday);
			writer.Write(this.ExecuteOnWednesday);
			writer.Write(this.ExecuteOnThursday);
			writer.Write(this.ExecuteOnFriday);
			writer.Write(this.ExecuteOnSaturday);
			writer.Write(this.ExecuteOnSunday);
		}
		
		/// <summary>
		/// Reads all members of this instance from the byte stream.
		/// </summary>
		/// <param name="reader">The reader instance.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when reader is null.</exception>
		/// <exception cref="System.InvalidOperationException">Thrown when reader has gone out of bounds.</exception>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			this.StartTimes = reader.ReadArray<RpcDateTime>();
			this.ExecuteOnMonday = reader.ReadBool();
			this.ExecuteOnTuesday = reader.ReadBool();
			this.ExecuteOnWednesday = reader.ReadBool();
			this.ExecuteOnThursday = reader.ReadBool();
			this.ExecuteOnFriday = reader.ReadBool();
			this.ExecuteOnSaturday = reader.ReadBool();
			this.ExecuteOnSunday = reader.ReadBool();
		}

		#endregion ICustomSerializable implementation
	}
}
