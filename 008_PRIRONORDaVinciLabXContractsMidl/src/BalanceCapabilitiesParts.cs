using System.Collections;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.IO;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Logging;
using PRIRONOR.Spectra.Communication.Diagnostics;
using PRIRONOR.Spectra.Communication;
using System.CodeDom.Compiler;

#region Schnittstelle
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    ///<summary>
    ///defines the weight ranges that are available
    /// </summary>
    [PRIRONOR.Spectra.MtRpc.Serializer.SerializableData]
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class WeighingRanges : ICustomSerializable
    {
		/// <summary>
		///unit of mass definition 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public MassUnit DefinitionUnit { get; set; }

		/// <summary>
		///capacity of the balance in unit of measurement 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal Capacity { get; set; }

		/// <summary>
		///resolution of the balance 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal BalanceResolution { get; set; }

		/// <summary>
		///precision of the balance = resolution for rounding if the application doesn't do this 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int BalancePrecision { get; set; }

		/// <summary>
		///type of range: single, two, three 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RangeType RangeType { get; set; }

		/// <summary>
		///capacity of the balance in unit of measurement in the fine range 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal FineRangeCapacity { get; set; }

		/// <summary>
		///resolution of the balance in fine range 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal FineRangeResolution { get; set; }

		/// <summary>
		///precision of the balance in fine range = resolution for rounding if the application doesn't do this 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int FineRangePrecision { get; set; }

		/// <summary>
		///resolution of the balance in coarse range 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal CoarseRangeResolution { get; set; }

		/// <summary>
		///precision of the balance in coarse range = resolution for rounding if the application doesn't do this 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int CoarseRangePrecision { get; set; }

		/// <summary>
		///start value of zero range. This is the lower margin of the area where the balance displays no weight.
        /// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal ZeroRangeStart { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal ZeroRangeEnd { get; set; }

		/// <summary>
		/// external adjustment weight 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeightRange ExternalAdjustmentWeightRange { get; set; }

		/// <summary>
		///external test weight 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeightRange ExternalTestWeightRange { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as WeighingRanges;
			if (typedObject == null)
				return false;

			if (System.Object.ReferenceEquals(this, obj))
				return true;

			return this.Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(WeighingRanges typedObject)
		{
			if (typedObject == null)
				return false;

			if (!DefinitionUnit.Equals(typedObject.DefinitionUnit))
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(Capacity, typedObject.Capacity))
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(BalanceResolution, typedObject.BalanceResolution))
				return false;

			if (BalancePrecision != typedObject.BalancePrecision)
				return false;

			if (!RangeType.Equals(typedObject.RangeType))
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(FineRangeCapacity, typedObject.FineRangeCapacity))
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(FineRangeResolution, typedObject.FineRangeResolution))
				return false;

			if (FineRangePrecision != typedObject.FineRangePrecision)
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(CoarseRangeResolution, typedObject.CoarseRangeResolution))
				return false;

			if (CoarseRangePrecision != typedObject.CoarseRangePrecision)
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(ZeroRangeStart, typedObject.ZeroRangeStart))
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(ZeroRangeEnd, typedObject.ZeroRangeEnd))
				return false;

			if (!EqualsHelper.Equals<WeightRange>(ExternalAdjustmentWeightRange, typedObject.ExternalAdjustmentWeightRange))
				return false;

			if (!EqualsHelper.Equals<WeightRange>(ExternalTestWeightRange, typedObject.ExternalTestWeightRange))
				return false;

			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			var result = 17;
			result = result*23 + DefinitionUnit.GetHashCode();
			result = result*23 + HashCodeHelper.GetHashCode((object)Capacity);
			result = result*23 + HashCodeHelper.GetHashCode((object)BalanceResolution);
			result = result*23 + BalancePrecision.GetHashCode();
			result = result*23 + RangeType.GetHashCode();
			result = result*23 + HashCodeHelper.GetHashCode((object)FineRangeCapacity);
			result = result*23 + HashCodeHelper.GetHashCode((object)FineRangeResolution);
			result = result*23 + FineRangePrecision.GetHashCode();
			result = result*23 + HashCodeHelper.GetHashCode((object)CoarseRangeResolution);
			result = result*23 + CoarseRangePrecision.GetHashCode();
			result = result*23 + HashCodeHelper.GetHashCode((object)ZeroRangeStart);
			result = result*23 + HashCodeHelper.GetHashCode((object)ZeroRangeEnd);
			result = result*23 + HashCodeHelper.GetHashCode((object)ExternalAdjustmentWeightRange);
			result = result*23 + HashCodeHelper.GetHashCode((object)ExternalTestWeightRange);

			return result;
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
			writer.Write((Enum)DefinitionUnit);
			writer.Write((ICustomSerializable)Capacity);
			writer.Write((ICustomSerializable)BalanceResolution);
			writer.Write(BalancePrecision);
			writer.Write((Enum)RangeType);
			writer.Write((ICustomSerializable)FineRangeCapacity);
			writer.Write((ICustomSerializable)FineRangeResolution);
			writer.Write(FineRangePrecision);
			writer.Write((ICustomSerializable)CoarseRangeResolution);
			writer.Write(CoarseRangePrecision);
			writer.Write((ICustomSerializable)ZeroRangeStart);
			writer.Write((ICustomSerializable)ZeroRangeEnd);
			writer.Write((ICustomSerializable)ExternalAdjustmentWeightRange);
			writer.Write((ICustomSerializable)ExternalTestWeightRange);
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
			DefinitionUnit = reader.ReadEnum<MassUnit>();
			Capacity = reader.Read<RpcDecimal>();
			BalanceResolution = reader.Read<RpcDecimal>();
			BalancePrecision = reader.ReadInt32();
			RangeType = reader.ReadEnum<RangeType>();
			FineRangeCapacity = reader.Read<RpcDecimal>();
			FineRangeResolution = reader.Read<RpcDecimal>();
			FineRangePrecision = reader.ReadInt32();
			CoarseRangeResolution = reader.Read<RpcDecimal>();
			CoarseRangePrecision = reader.ReadInt32();
			ZeroRangeStart = reader.Read<RpcDecimal>();
			ZeroRangeEnd = reader.Read<RpcDecimal>();
			ExternalAdjustmentWeightRange = reader.Read<WeightRange>();
			ExternalTestWeightRange = reader.Read<WeightRange>();
		}
	}

	///<summary>
	///defines which kind of door interface is available
	/// </summary>
	[PRIRONOR.Spectra.MtRpc.Serializer.SerializableData]
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class DoorCapabilities : ICustomSerializable
    {
		/// <summary>
		///information how the door is driven 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public DoorDriveType DriveType { get; set; }

		/// <summary>
		///true: absolute door position can be set 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool HasSetDoorPosition { get; set; }

		/// <summary>
		///true: opening width of draft shield door can be set 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool HasSetOuterDoorOpeningWidth { get; set; }

		/// <summary>
		///true: opening width of inside door can be set 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool HasSetInnerDoorOpeningWidth { get; set; }

		/// <summary>
		///true: door position can be set by blocking functions 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool HasSetDoorFunction { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as DoorCapabilities;
			if (typedObject == null)
				return false;

			if (System.Object.ReferenceEquals(this, obj))
				return true;

			return this.Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(DoorCapabilities typedObject)
		{
			if (typedObject == null)
				return false;

			if (!DriveType.Equals(typedObject.DriveType))
				return false;

			if (HasSetDoorPosition != typedObject.HasSetDoorPosition)
				return false;

			if (HasSetOuterDoorOpeningWidth != typedObject.HasSetOuterDoorOpeningWidth)
				return false;

			if (HasSetInnerDoorOpeningWidth != typedObject.HasSetInnerDoorOpeningWidth)
				return false;

			if (HasSetDoorFunction != typedObject.HasSetDoorFunction)
				return false;

			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			var result = 17;
			result = result*23 + DriveType.GetHashCode();
			result = result*23 + HasSetDoorPosition.GetHashCode();
			result = result*23 + HasSetOuterDoorOpeningWidth.GetHashCode();
			result = result*23 + HasSetInnerDoorOpeningWidth.GetHashCode();
			result = result*23 + HasSetDoorFunction.GetHashCode();

			return result;
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
			writer.Write((Enum)DriveType);
			writer.Write(HasSetDoorPosition);
			writer.Write(HasSetOuterDoorOpeningWidth);
			writer.Write(HasSetInnerDoorOpeningWidth);
			writer.Write(HasSetDoorFunction);
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
			DriveType = reader.ReadEnum<DoorDriveType>();
			HasSetDoorPosition = reader.ReadBool();
			HasSetOuterDoorOpeningWidth = reader.ReadBool();
			HasSetInnerDoorOpeningWidth = reader.ReadBool();
			HasSetDoorFunction = reader.ReadBool();
		}
	}

	///<summary>
	///defines which adjustment and test features are available 
	/// </summary>
	[PRIRONOR.Spectra.MtRpc.Serializer.SerializableData]
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class AdjustmentAndTestCapabilities : ICustomSerializable
    {
		/// <summary>
		///true: external adjustment is supported 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsExternalAdjustmentPossible { get; set; }

		/// <summary>
		///true: internal adjustment is supported 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsInternalAdjustmentPossible { get; set; }

		/// <summary>
		///true: no adjustment strategy is supported 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsNoAdjustmentPossible { get; set; }

		/// <summary>
		///true: adjustment strategy can be switched, adjustment strategy is then managed by application 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsAdjustmentStrategySwitchable { get; set; }

		/// <summary>
		///true: time trigger is supported by the balance 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsFactTimeTriggerAllowed { get; set; }

		/// <summary>
		///temperature criterion supported by the balance 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDecimal FactTemperatureCriterion { get; set; }

		/// <summary>
		///temperature trigger can be disabled 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsTemperatureTriggerSwitchable { get; set; }

		/// <summary>
		///after level adjustment can be disabled, only possible together with internal adjustment using temperature and time criterion
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsStartAfterLevelingSwitchable { get; set; }

		/// <summary>
		///adjustment blocking can be configured 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsBlockingSwitchable { get; set; }

		/// <summary>
		///true: 'as found' test can be switched off on special supervisor level
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsAsFoundTestSwitchable { get; set; }

		/// <summary>
		///true: 'as left' test can be switched off on special supervisor level 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsAsLeftTestSwitchable { get; set; }

		/// <summary>
		///true: user can modify the drift limit 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsWarningLimitEditable { get; set; }

		/// <summary>
		///true: user can modify the control limit 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsControlLimitEditable { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as AdjustmentAndTestCapabilities;
			if (typedObject == null)
				return false;

			if (System.Object.ReferenceEquals(this, obj))
				return true;

			return this.Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(AdjustmentAndTestCapabilities typedObject)
		{
			if (typedObject == null)
				return false;

			if (IsExternalAdjustmentPossible != typedObject.IsExternalAdjustmentPossible)
				return false;

			if (IsInternalAdjustmentPossible != typedObject.IsInternalAdjustmentPossible)
				return false;

			if (IsNoAdjustmentPossible != typedObject.IsNoAdjustmentPossible)
				return false;

			if (IsAdjustmentStrategySwitchable != typedObject.IsAdjustmentStrategySwitchable)
				return false;

			if (IsFactTimeTriggerAllowed != typedObject.IsFactTimeTriggerAllowed)
				return false;

			if (!EqualsHelper.Equals<RpcDecimal>(FactTemperatureCriterion, typedObject.FactTemperatureCriterion))
				return false;

			if (IsTemperatureTriggerSwitchable != typedObject.IsTemperatureTriggerSwitchable)
				return false;

			if (IsStartAfterLevelingSwitchable != typedObject.IsStartAfterLevelingSwitchable)
				return false;

			if (IsBlockingSwitchable != typedObject.IsBlockingSwitchable)
				return false;

			if (IsAsFoundTestSwitchable != typedObject.IsAsFoundTestSwitchable)
				return false;

			if (IsAsLeftTestSwitchable != typedObject.IsAsLeftTestSwitchable)
				return false;

			if (IsWarningLimitEditable != typedObject.IsWarningLimitEditable)
				return false;

			if (IsControlLimitEditable != typedObject.IsControlLimitEditable)
				return false;

			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			var result = 17;
			result = result*23 + IsExternalAdjustmentPossible.GetHashCode();
			result = result*23 + IsInternalAdjustmentPossible.GetHashCode();
			result = result*23 + IsNoAdjustmentPossible.GetHashCode();
			result = result*23 + IsAdjustmentStrategySwitchable.GetHashCode();
			result = result*23 + IsFactTimeTriggerAllowed.GetHashCode();
			result = result*23 + HashCodeHelper.GetHashCode((object)FactTemperatureCriterion);
			result = result*23 + IsTemperatureTriggerSwitchable.GetHashCode();
			result = result*23 + IsStartAfterLevelingSwitchable.GetHashCode();
			result = result*23 + IsBlockingSwitchable.GetHashCode();
			result = result*23 + IsAsFoundTestSwitchable.GetHashCode();
			result = result*23 + IsAsLeftTestSwitchable.GetHashCode();
			result = result*23 + IsWarningLimitEditable.GetHashCode();
			result = result*23 + IsControlLimitEditable.GetHashCode();

			return result;
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
			writer.Write(IsExternalAdjustmentPossible);
			writer.Write(IsInternalAdjustmentPossible);
			writer.Write(IsNoAdjustmentPossible);
			writer.Write(IsAdjustmentStrategySwitchable);
			writer.Write(IsFactTimeTriggerAllowed);
			writer.Write((ICustomSerializable)FactTemperatureCriterion);
			writer.Write(IsTemperatureTriggerSwitchable);
			writer.Write(IsStartAfterLevelingSwitchable);
			writer.Write(IsBlockingSwitchable);
			writer.Write(IsAsFoundTestSwitchable);
			writer.Write(IsAsLeftTestSwitchable);
			writer.Write(IsWarningLimitEditable);
			writer.Write(IsControlLimitEditable);
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
			IsExternalAdjustmentPossible = reader.ReadBool();
			IsInternalAdjustmentPossible = reader.ReadBool();
			IsNoAdjustmentPossible = reader.ReadBool();
			IsAdjustmentStrategySwitchable = reader.ReadBool();
			IsFactTimeTriggerAllowed = reader.ReadBool();
			FactTemperatureCriterion = reader.Read<RpcDecimal>();
			IsTemperatureTriggerSwitchable = reader.ReadBool();
			IsStartAfterLevelingSwitchable = reader.ReadBool();
			IsBlockingSwitchable = reader.ReadBool();
			IsAsFoundTestSwitchable = reader.ReadBool();
			IsAsLeftTestSwitchable = reader.ReadBool();
			IsWarningLimitEditable = reader.ReadBool();
			IsControlLimitEditable = reader.ReadBool();
		}
	}

	/// <summary>
	///The SupportedWeighingParameters contains all the possible set of WeighingModes, WeighingEnvironment and ValueReleases,
    ///<b>Revison 1</b>: added feature zerodrift
    ///<b>Revison 2</b>: SupportedWeighingParameters set of possible configurations 
    /// </summary>
	[PRIRONOR.Spectra.MtRpc.Serializer.SerializableData]
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class SupportedWeighingParameters : ICustomSerializable
    {
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeighingMode[] WeighingModes { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeighingEnvironment[] Environments { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ValueRelease[] ValueReleases { get; set; }

		/// <summary>
		///true: zerodrift compensation setting is changeable 
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsZeroDriftCompensationSwitchable { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as SupportedWeighingParameters;
			if (typedObject == null)
				return false;

			if (System.Object.ReferenceEquals(this, obj))
				return true;

			return this.Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(SupportedWeighingParameters typedObject)
		{
			if (typedObject == null)
				return false;

			if (!EqualsHelper.Equals<WeighingMode>((IEnumerable<WeighingMode>)WeighingModes, (IEnumerable<WeighingMode>)typedObject.WeighingModes))
				return false;

			if (!EqualsHelper.Equals<WeighingEnvironment>((IEnumerable<WeighingEnvironment>)Environments, (IEnumerable<WeighingEnvironment>)typedObject.Environments))
				return false;

			if (!EqualsHelper.Equals<ValueRelease>((IEnumerable<ValueRelease>)ValueReleases, (IEnumerable<ValueRelease>)typedObject.ValueReleases))
				return false;

			if (IsZeroDriftCompensationSwitchable != typedObject.IsZeroDriftCompensationSwitchable)
				return false;

			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			var result = 17;
			result = result*23 + HashCodeHelper.GetHashCode<WeighingMode>((IEnumerable<WeighingMode>)WeighingModes);
			result = result*23 + HashCodeHelper.GetHashCode<WeighingEnvironment>((IEnumerable<WeighingEnvironment>)Environments);
			result = result*23 + HashCodeHelper.GetHashCode<ValueRelease>((IEnumerable<ValueRelease>)ValueReleases);
			result = result*23 + IsZeroDriftCompensationSwitchable.GetHashCode();

			return result;
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
			writer.WriteEnums<WeighingMode>(WeighingModes, 20);
			writer.WriteEnums<WeighingEnvironment>(Environments, 20);
			writer.WriteEnums<ValueRelease>(ValueReleases, 20);
			writer.Write(IsZeroDriftCompensationSwitchable);
		}

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
			WeighingModes = reader.ReadArrayEnum<WeighingMode>();
			Environments = reader.ReadArrayEnum<WeighingEnvironment>();
			ValueReleases = reader.ReadArrayEnum<ValueRelease>();
			IsZeroDriftCompensationSwitchable = reader.ReadBool();
		}
	}
}
#endregion
