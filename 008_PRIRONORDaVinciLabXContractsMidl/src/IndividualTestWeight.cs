using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class IndividualTestWeight : TestWeightBase, PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		#region Auto-Generated Code - Do not modify or delete
		#region Members

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public String WeightSetId { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public String CertificateId { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTime CertificateDate { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTime NextCalibrationDate { get; set; }

		#endregion

		#region Equality Comparer

		/// <summary>
		/// Equals implementation
		/// </summary>
		/// <param name="obj">Object to Compare</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override Boolean Equals(Object obj)
		{
			IndividualTestWeight typedObject = obj as IndividualTestWeight;
			if (typedObject == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			return Equals(typedObject);
		}

		/// <summary>
		/// Protected Equals method.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected Boolean Equals(IndividualTestWeight typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!base.Equals(typedObject))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(WeightSetId, typedObject.WeightSetId))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(CertificateId, typedObject.CertificateId))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(CertificateDate, typedObject.CertificateDate))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(NextCalibrationDate, typedObject.NextCalibrationDate))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Method to return Hashcode
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override Int32 GetHashCode()
		{
			Int32 hashCode = 17;
			unchecked
			{
				hashCode = (hashCode * 23) + base.GetHashCode();
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<Char>(WeightSetId);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<Char>(CertificateId);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)CertificateDate);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)NextCalibrationDate);
			}

			return hashCode;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Hierarchy Id
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId { get { return 1; } }

		/// <summary>
		/// Get Object Data
		/// </summary>
		/// <param name="writer">Serialization Writer</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			base.GetObjectData(writer);
			writer.Write(WeightSetId, 1024);
			writer.Write(CertificateId, 1024);
			writer.Write(CertificateDate);
			writer.Write(NextCalibrationDate);
		}

		/// <summary>
		/// Set Object Data
		/// </summary>
		/// <param name="reader">Deserialization Reader</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			base.SetObjectData(reader);
			WeightSetId = reader.ReadString();
			CertificateId = reader.ReadString();
			CertificateDate = reader.Read<RpcDateTime>();
			NextCalibrationDate = reader.Read<RpcDateTime>();
		}

		#endregion
		#endregion

		#region Custom Code
		// Override members here.
		#endregion
	}
}
