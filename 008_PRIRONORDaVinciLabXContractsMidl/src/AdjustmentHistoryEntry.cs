using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class AdjustmentHistoryEntry : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		#region Auto-Generated Code - Do not modify or delete
		#region Members

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public AdjustmentType AdjustmentType { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public AdjustmentResultState ResultState { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcGuid ToleranceProfileId { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public Boolean BalanceAdjusted { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public AdjustmentTrigger Trigger { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public String Username { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public InclinometerState LevelState { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal CellTemperature { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTime AdjustmentStartTime { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTime AdjustedTime { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal Correction { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public InternalAdjustmentData InternalAdjustmentData { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public TestWeightBase TestWeight { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcGuid AdjustmentId { get; set; }

		#endregion

		#region Equality Comparer

		/// <summary>
		/// Equals implementation
		/// </summary>
		/// <param name="obj">Object to Compare</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override Boolean Equals(Object obj)
		{
			AdjustmentHistoryEntry typedObject = obj as AdjustmentHistoryEntry;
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
		protected Boolean Equals(AdjustmentHistoryEntry typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (AdjustmentType != typedObject.AdjustmentType)
			{
				return false;
			}

			if (ResultState != typedObject.ResultState)
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(ToleranceProfileId, typedObject.ToleranceProfileId))
			{
				return false;
			}

			if (BalanceAdjusted != typedObject.BalanceAdjusted)
			{
				return false;
			}

			if (Trigger != typedObject.Trigger)
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Username, typedObject.Username))
			{
				return false;
			}

			if (LevelState != typedObject.LevelState)
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(CellTemperature, typedObject.CellTemperature))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(AdjustmentStartTime, typedObject.AdjustmentStartTime))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(AdjustedTime, typedObject.AdjustedTime))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Correction, typedObject.Correction))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(InternalAdjustmentData, typedObject.InternalAdjustmentData))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TestWeight, typedObject.TestWeight))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(AdjustmentId, typedObject.AdjustmentId))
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
				hashCode = (hashCode * 23) + AdjustmentType.GetHashCode();
				hashCode = (hashCode * 23) + ResultState.GetHashCode();
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)ToleranceProfileId);
				hashCode = (hashCode * 23) + BalanceAdjusted.GetHashCode();
				hashCode = (hashCode * 23) + Trigger.GetHashCode();
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<Char>(Username);
				hashCode = (hashCode * 23) + LevelState.GetHashCode();
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)CellTemperature);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)AdjustmentStartTime);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)AdjustedTime);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)Correction);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)InternalAdjustmentData);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)TestWeight);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)AdjustmentId);
			}

			return hashCode;
		}

		#endregion

		#region Serialization

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private static readonly Dictionary<byte, Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>> TestWeightBaseHierarchyFactories = new Dictionary<byte, Func<PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable>>
		{
			{ 0, () => new PRIRONOR.DaVinci.LabXContracts.Midl.TestWeightBase() },
			{ 1, () => new PRIRONOR.DaVinci.LabXContracts.Midl.IndividualTestWeight() },
			{ 2, () => new PRIRONOR.DaVinci.LabXContracts.Midl.CombinedTestWeight() }
		};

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
			writer.Write(AdjustmentType);
			writer.Write(ResultState);
			writer.Write(ToleranceProfileId);
			writer.Write(BalanceAdjusted);
			writer.Write(Trigger);
			writer.Write(Username, 1024);
			writer.Write(LevelState);
			writer.Write(CellTemperature);
			writer.Write(AdjustmentStartTime);
			writer.Write(AdjustedTime);
			writer.Write(Correction);
			writer.Write(InternalAdjustmentData);
			writer.Write(TestWeight);
			writer.Write(AdjustmentId);
		}

		/// <summary>
		/// Set Object Data
		/// </summary>
		/// <param name="reader">Deserialization Reader</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			AdjustmentType = reader.ReadEnum<AdjustmentType>();
			ResultState = reader.ReadEnum<AdjustmentResultState>();
			ToleranceProfileId = reader.Read<RpcGuid>();
			BalanceAdjusted = reader.ReadBool();
			Trigger = reader.ReadEnum<AdjustmentTrigger>();
			Username = reader.ReadString();
			LevelState = reader.ReadEnum<InclinometerState>();
			CellTemperature = reader.Read<RpcDecimal>();
			AdjustmentStartTime = reader.Read<RpcDateTime>();
			AdjustedTime = reader.Read<RpcDateTime>();
			Correction = reader.Read<RpcDecimal>();
			InternalAdjustmentData = reader.Read<InternalAdjustmentData>();
			TestWeight = reader.Read<TestWeightBase>(TestWeightBaseHierarchyFactories);
			AdjustmentId = reader.Read<RpcGuid>();
		}

		#endregion
		#endregion

		#region Custom Code
		// Override members here.
		#endregion
	}
}
