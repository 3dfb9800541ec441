using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.CodeDom.Compiler;
using Contracts = PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// This file contains the generated AdjustmentDefinition class.
	/// </summary>
	public class AdjustmentDefinition : ICustomSerializable
    {
		#region Properties

		/// <summary>
		/// Gets or sets the adjustment type.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public AdjustmentType AdjustmentType { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcGuid Id { get; set; }

		/// <summary>
		/// Gets or sets the version identifier.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcGuid VersionId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether automatic printing is enabled.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsAutomaticPrintEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether an as-found test is done.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool AsFoundTest { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether an as-left test is done.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool AsLeftTest { get; set; }

		/// <summary>
		/// Gets or sets the warning limit.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal WarningLimit { get; set; }

		/// <summary>
		/// Gets or sets the control limit.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal ControlLimit { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the balance is blocked on error.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool BlockBalanceOnError { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment starts after leveling.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool StartAfterLeveling { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the adjustment starts after a temperature change.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool StartAfterTemperatureChange { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the schedule is active.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsScheduleActive { get; set; }

		/// <summary>
		/// Gets or sets the schedule.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public AdjustmentSchedule Schedule { get; set; }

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
			AdjustmentDefinition typedObject = obj as AdjustmentDefinition;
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
		protected bool Equals(AdjustmentDefinition typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (this.AdjustmentType != typedObject.AdjustmentType)
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.Id, typedObject.Id))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.VersionId, typedObject.VersionId))
			{
				return false;
			}

			if (this.IsAutomaticPrintEnabled != typedObject.IsAutomaticPrintEnabled)
			{
				return false;
			}

			if (this.AsFoundTest != typedObject.AsFoundTest)
			{
				return false;
			}

			if (this.AsLeftTest != typedObject.AsLeftTest)
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.WarningLimit, typedObject.WarningLimit))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.ControlLimit, typedObject.ControlLimit))
			{
				return false;
			}

			if (this.BlockBalanceOnError != typedObject.BlockBalanceOnError)
			{
				return false;
			}

			if (this.StartAfterLeveling != typedObject.StartAfterLeveling)
			{
				return false;
			}

			if (this.StartAfterTemperatureChange != typedObject.StartAfterTemperatureChange)
			{
				return false;
			}

			if (this.IsScheduleActive != typedObject.IsScheduleActive)
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.Schedule, typedObject.Schedule))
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
				hash = hash * 23 + this.AdjustmentType.GetHashCode();
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.Id);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.VersionId);
				hash = hash * 23 + this.IsAutomaticPrintEnabled.GetHashCode();
				hash = hash * 23 + this.AsFoundTest.GetHashCode();
				hash = hash * 23 + this.AsLeftTest.GetHashCode();
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.WarningLimit);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.ControlLimit);
				hash = hash * 23 + this.BlockBalanceOnError.GetHashCode();
				hash = hash * 23 + this.StartAfterLeveling.GetHashCode();
				hash = hash * 23 + this.StartAfterTemperatureChange.GetHashCode();
				hash = hash * 23 + this.IsScheduleActive.GetHashCode();
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.Schedule);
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
			writer.Write(this.AdjustmentType);
			writer.Write(this.Id);
			writer.Write(this.VersionId);
			writer.Write(this.IsAutomaticPrintEnabled);
			writer.Write(this.AsFoundTest);
			writer.Write(this.AsLeftTest);
			writer.Write(this.WarningLimit);
			writer.Write(this.ControlLimit);
			writer.Write(this.BlockBalanceOnError);
			writer.Write(this.StartAfterLeveling);
			writer.Write(this.StartAfterTemperatureChange);
			writer.Write(this.IsScheduleActive);
			writer.Write(this.Schedule);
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
			this.AdjustmentType = reader.ReadEnum<AdjustmentType>();
			this.Id = reader.Read<RpcGuid>();
			this.VersionId = reader.Read<RpcGuid>();
			this.IsAutomaticPrintEnabled = reader.ReadBool();
			this.AsFoundTest = reader.ReadBool();
			this.AsLeftTest = reader.ReadBool();
			this.WarningLimit = reader.Read<RpcDecimal>();
			this.ControlLimit = reader.Read<RpcDecimal>();
			this.BlockBalanceOnError = reader.ReadBool();
			this.StartAfterLeveling = reader.ReadBool();
			this.StartAfterTemperatureChange = reader.ReadBool();
			this.IsScheduleActive = reader.ReadBool();
			this.Schedule = reader.Read<AdjustmentSchedule>();
		}

		#endregion ICustomSerializable implementation
	}
}
