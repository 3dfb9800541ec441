using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class InternalAdjustmentData : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		#region Auto-Generated Code - Do not modify or delete
		#region Members

		/// <summary>
		/// As Found test was performed.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public Boolean AsFoundPerformed { get; set; }

		/// <summary>
		/// As Left test was performed.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public Boolean AsLeftPerformed { get; set; }

		/// <summary>
		/// Warning is triggered when the deviation is equal to or greater then this limit.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal WarningLimit { get; set; }

		/// <summary>
		/// Control is triggered when the deviation is equal to or greater then this limit.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal ControlLimit { get; set; }

		/// <summary>
		/// As found adjustment deviation.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal AsFoundDeviation { get; set; }

		/// <summary>
		/// As found adjustment test result.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public AdjustmentResultState AsFoundResult { get; set; }

		/// <summary>
		/// As left adjustment deviation.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal AsLeftDeviation { get; set; }

		/// <summary>
		/// As left adjustment test result.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public AdjustmentResultState AsLeftResult { get; set; }

		#endregion

		#region Equality Comparer

		/// <summary>
		/// Equals implementation
		/// </summary>
		/// <param name="obj">Object to Compare</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override Boolean Equals(Object obj)
		{
			InternalAdjustmentData typedObject = obj as InternalAdjustmentData;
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
		protected Boolean Equals(InternalAdjustmentData typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (AsFoundPerformed != typedObject.AsFoundPerformed)
			{
				return false;
			}

			if (AsLeftPerformed != typedObject.AsLeftPerformed)
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(WarningLimit, typedObject.WarningLimit))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(ControlLimit, typedObject.ControlLimit))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(AsFoundDeviation, typedObject.AsFoundDeviation))
			{
				return false;
			}

			if (AsFoundResult != typedObject.AsFoundResult)
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(AsLeftDeviation, typedObject.AsLeftDeviation))
			{
				return false;
			}

			if (AsLeftResult != typedObject.AsLeftResult)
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
				hashCode = (hashCode * 23) + AsFoundPerformed.GetHashCode();
				hashCode = (hashCode * 23) + AsLeftPerformed.GetHashCode();
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)WarningLimit);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)ControlLimit);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)AsFoundDeviation);
				hashCode = (hashCode * 23) + AsFoundResult.GetHashCode();
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)AsLeftDeviation);
				hashCode = (hashCode * 23) + AsLeftResult.GetHashCode();
			}

			return hashCode;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Hierarchy Id
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId { get { return 0; } }

		/// <summary>
		/// Get Object Data
		/// </summary>
		/// <param name="writer">Serialization Writer</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(AsFoundPerformed);
			writer.Write(AsLeftPerformed);
			writer.Write(WarningLimit);
			writer.Write(ControlLimit);
			writer.Write(AsFoundDeviation);
			writer.Write(AsFoundResult);
			writer.Write(AsLeftDeviation);
			writer.Write(AsLeftResult);
		}

		/// <summary>
		/// Set Object Data
		/// </summary>
		/// <param name="reader">Deserialization Reader</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			AsFoundPerformed = reader.ReadBool();
			AsLeftPerformed = reader.ReadBool();
			WarningLimit = reader.Read<RpcDecimal>();
			ControlLimit = reader.Read<RpcDecimal>();
			AsFoundDeviation = reader.Read<RpcDecimal>();
			AsFoundResult = reader.ReadEnum<AdjustmentResultState>();
			AsLeftDeviation = reader.Read<RpcDecimal>();
			AsLeftResult = reader.ReadEnum<AdjustmentResultState>();
		}

		#endregion
		#endregion

		#region Custom Code
		// Override members here.
		#endregion
	}
}
