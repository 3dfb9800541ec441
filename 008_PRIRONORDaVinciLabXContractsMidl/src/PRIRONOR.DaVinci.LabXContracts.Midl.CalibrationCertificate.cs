using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.CodeDom.Compiler;
using Contracts = PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// This file contains the generated CalibrationCertificate class.
	/// </summary>
	public class CalibrationCertificate : ICustomSerializable
    {
		#region Properties

		/// <summary>
		/// Gets or sets the certificate number.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string CertificateNumber { get; set; }

		/// <summary>
		/// Gets or sets the time of the last calibration.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTime LastCalibration { get; set; }

		/// <summary>
		/// Gets or sets the time of the next calibration.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTime NextCalibration { get; set; }

		/// <summary>
		/// Gets or sets the offset of the fine range.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public MassValue FineRangeOffset { get; set; }

		/// <summary>
		/// Gets or sets the slope of the fine range.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal FineRangeSlope { get; set; }

		/// <summary>
		/// Gets or sets the maximum load of the fine range.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public MassValue FineRangeMaxLoad { get; set; }

		/// <summary>
		/// Gets or sets the offset of the coarse range.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public MassValue CoarseRangeOffset { get; set; }

		/// <summary>
		/// Gets or sets the slope of the coarse range.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal CoarseRangeSlope { get; set; }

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
			CalibrationCertificate typedObject = obj as CalibrationCertificate;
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
		protected bool Equals(CalibrationCertificate typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.CertificateNumber, typedObject.CertificateNumber))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.LastCalibration, typedObject.LastCalibration))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.NextCalibration, typedObject.NextCalibration))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.FineRangeOffset, typedObject.FineRangeOffset))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.FineRangeSlope, typedObject.FineRangeSlope))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.FineRangeMaxLoad, typedObject.FineRangeMaxLoad))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.CoarseRangeOffset, typedObject.CoarseRangeOffset))
			{
				return false;
			}

			if (!EqualsHelper.Equals(this.CoarseRangeSlope, typedObject.CoarseRangeSlope))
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
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.CertificateNumber);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.LastCalibration);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.NextCalibration);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.FineRangeOffset);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.FineRangeSlope);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.FineRangeMaxLoad);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.CoarseRangeOffset);
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.CoarseRangeSlope);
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
			writer.Write(this.CertificateNumber, 1024);
			writer.Write(this.LastCalibration);
			writer.Write(this.NextCalibration);
			writer.Write(this.FineRangeOffset);
			writer.Write(this.FineRangeSlope);
			writer.Write(this.FineRangeMaxLoad);
			writer.Write(this.CoarseRangeOffset);
			writer.Write(this.CoarseRangeSlope);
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
			this.CertificateNumber = reader.ReadString();
			this.LastCalibration = reader.Read<RpcDateTime>();
			this.NextCalibration = reader.Read<RpcDateTime>();
			this.FineRangeOffset = reader.Read<MassValue>();
			this.FineRangeSlope = reader.Read<RpcDecimal>();
			this.FineRangeMaxLoad = reader.Read<MassValue>();
			this.CoarseRangeOffset = reader.Read<MassValue>();
			this.CoarseRangeSlope = reader.Read<RpcDecimal>();
		}

		#endregion ICustomSerializable implementation
	}
}
