using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Resources;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines the boundaries of an individual weighing item in a <see cref="WeighingMethod"/>.
    /// </summary>
    internal abstract class WeighingResultItemTemplate : WeighingItemTemplate, IInternalWeighingResultItemTemplate
    {
        bool _isSmartTracAvailable = true;
        Weight _targetWeightConvertedToDisplayUnit;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingResultItemTemplate"/> class.
        /// </summary>
        protected WeighingResultItemTemplate(ILoadcellSettings loadcellSettings, ItemTemplateEntity entity,
            IWeighingMethod method)
            : base(entity, method)
        {
            LoadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
        }

#if MOCKABLE
        /// <summary>
        /// Prevents a default instance of the <see cref="WeighingResultItemTemplate"/> class from being created.
        /// </summary>
        /// <remarks>
        /// Needed for mocking.
        /// </remarks>
        protected WeighingResultItemTemplate()
        { }
#endif

        /// <summary>
        /// Creates and initializes a default entity.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell on which the result item should operate.</param>
        /// <returns>An existing and initialized entity.</returns>
        protected static ItemTemplateEntity CreateAndInitializeDefaultEntityForResults(ILoadcellSettings loadcellSettings)
        {
            var entity = CreateAndInitializeDefaultEntity(loadcellSettings);
            entity.LowerToleranceUnit = (Int32)WeightUnit.None;
            entity.UpperToleranceUnit = (Int32)WeightUnit.None;
            return entity;
        }

        private Int32 ResultIdCounter
        {
            get { return checked((Int32) SortOrder + 1); }
        }

        /// <summary>
        /// Gets the default result id.
        /// </summary>
        /// <value>
        /// The default result id.
        /// </value>
        public virtual String ResultIdDefault
        {
            get { return ResultIdCounter.ToString(CultureInfo.InvariantCulture); }
        }

        ///<summary>
        ///Gets or sets the result id value 1.
        ///</summary>
        public string ResultIdValue1
        {
            get
            {
                var method = Method;
                return ResultIdBuilderAndValidator.BuildResultId(
                    1, method.ResultIdCount, ResultIdCounter, method.ResultIdMode1, method.ResultIdDefault1, null, Entity.ResultIdValue1);
            }
            set
            {
                if (ResultIdValue1 == value)
                {
                    return;
                }
                CheckWriteAccess();
                var method = Method;
                ResultIdBuilderAndValidator.ValidateResultIdValue(1, method.ResultIdCount, method.ResultIdMode1, value);
                var oldResult = ResultIdValue1;
                Entity.ResultIdValue1 = value;
                RegisterChange("ResultIdValue1", oldResult, value);
            }
        }

        ///<summary>
        ///Gets or sets the result id value 2.
        ///</summary>
        public string ResultIdValue2
        {
            get
            {
                var method = Method;
                return ResultIdBuilderAndValidator.BuildResultId(2, method.ResultIdCount, ResultIdCounter, method.ResultIdMode2,
                    method.ResultIdDefault2, null, Entity.ResultIdValue2);
            }
            set
            {
                if (ResultIdValue2 == value)
                {
                    return;
                }
                CheckWriteAccess();
                var method = Method;
                ResultIdBuilderAndValidator.ValidateResultIdValue(2, method.ResultIdCount, method.ResultIdMode2, value);
                var oldResult = ResultIdValue2;
                Entity.ResultIdValue2 = value;
                RegisterChange("ResultIdValue2", oldResult, value);
            }
        }

        ///<summary>
        ///Gets or sets the result id value 3.
        ///</summary>
        public string ResultIdValue3
        {
            get
            {
                var method = Method;
                return ResultIdBuilderAndValidator.BuildResultId(3, method.ResultIdCount, ResultIdCounter, method.ResultIdMode3,
                    method.ResultIdDefault3, null, Entity.ResultIdValue3);
            }
            set
            {
                if (ResultIdValue3 == value)
                {
                    return;
                }
                CheckWriteAccess();
                var method = Method;
                ResultIdBuilderAndValidator.ValidateResultIdValue(3, method.ResultIdCount, method.ResultIdMode3, value);
                var oldResult = ResultIdValue3;
                Entity.ResultIdValue3 = value;
                RegisterChange("ResultIdValue3", oldResult, value);
            }
        }

        /// <summary>
        /// Gets or sets the display unit of the weighing item.
        /// </summary>
        /// <value>The display unit.</value>
        public override WeightUnit DisplayUnit
        {
            get { return base.DisplayUnit; }
            set
            {
                if (DisplayUnit == value)
                {
                    return;
                }
                _targetWeightConvertedToDisplayUnit = null;
                base.DisplayUnit = value;
            }
        }

        /// <summary>
        /// Gets the custom unit definition for the target weight.
        /// </summary>
        /// <returns>The custom unit definition for the target weight.</returns>
        protected virtual CustomUnitDefinition GetCustomUnitDefinitionOfTargetWeight()
        {
            return CustomUnit;
        }

        /// <summary>
        /// Sets the target weight converted to the currently chosen display unit.
        /// </summary>
        /// <remarks>
        /// 	<para>
        /// This is necessary, because the target weight can be entered and displayed in the
        /// currently chosen display unit, while the target weight is saved internally as
        /// entered in the scale method on the selected target unit. 
        /// </para>
        /// </remarks>
        /// <param name="targetWeight">The target weight.</param>
        protected virtual void SetTargetWeightConvertedToDisplayUnit(Weight targetWeight)
        {
            _targetWeightConvertedToDisplayUnit = targetWeight;
        }

        ///<summary>
        ///Gets or sets the target weight.
        ///</summary>
        public virtual Weight TargetWeight
        {
            get
            {
                if (_targetWeightConvertedToDisplayUnit != null)
                {
                    return _targetWeightConvertedToDisplayUnit;
                }

                var weightFromEntity = GetTargetWeightFromEntity();
                if ((weightFromEntity != null) && (weightFromEntity.Unit != DisplayUnit))
                {
                    var convertedWeight = weightFromEntity.ConvertTo(DisplayUnit, CustomUnit);
                    _targetWeightConvertedToDisplayUnit = ValidationHelper.GetNearestValidTargetWeightIfOutOfRange(convertedWeight);
                    return _targetWeightConvertedToDisplayUnit;
                }
                return weightFromEntity;
            }
            set
            {
                var oldWeight = TargetWeight;
                var oldDisplayUnit = DisplayUnit;
                if (value == oldWeight)
                {
                    return;
                }
                SetTargetWeight(value, oldWeight, oldDisplayUnit);
            }
        }

        /// <summary>
        /// Sets the target weight (in the entity) and registers a change to the target weight.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="oldTargetWeight">The old target weight.</param>
        /// <param name="oldDisplayUnit">The old display unit.</param>
        protected void SetTargetWeight(Weight targetWeight, Weight oldTargetWeight, WeightUnit oldDisplayUnit)
        {
            if (!AreTolerancesAndTargetWeightDefinable && targetWeight != null)
            {
                throw new InvalidOperationException("Target weight can not be set!");
            }
            CheckWriteAccess();
            if (targetWeight != null)
            {
                var availableDisplayUnits = Method.AvailableDisplayUnits;
                if (!availableDisplayUnits.Contains(targetWeight.Unit))
                {
                    throw new ArgumentOutOfRangeException("targetWeight");
                }

                var errorMsg = ValidateTargetWeight(targetWeight);
                if (!String.IsNullOrEmpty(errorMsg))
                {
                    throw new ArgumentOutOfRangeException("targetWeight", errorMsg);
                }
            }

            if (targetWeight == null)
            {
                Entity.TargetWeight = null;
                Entity.TargetWeightUnit = null;
                Entity.TargetWeightPrecision = null;
            }
            else
            {
                Entity.TargetWeight = targetWeight.Value;
                Entity.TargetWeightUnit = (Int32)targetWeight.Unit;
                Entity.TargetWeightPrecision = targetWeight.Precision;
                SetDisplayUnitFromTargetWeight(targetWeight);
            }
            _targetWeightConvertedToDisplayUnit = null;
            RegisterChange(TargetWeightPropertyName, oldTargetWeight, targetWeight);
            if ((targetWeight != null) && (targetWeight.Unit != oldDisplayUnit))
            {
                var oldDisplayUnitStringValue = WeightUnitStringMapper.GetStringValue(oldDisplayUnit);
                var changedDisplayUnit = WeightUnitStringMapper.GetStringValue(targetWeight.Unit);
                RegisterChange("DisplayUnit", oldDisplayUnitStringValue, changedDisplayUnit);
            }
        }

        /// <summary>
        /// Sets the display unit from target weight.
        /// </summary>
        /// <param name="newWeight">The new weight.</param>
        protected virtual void SetDisplayUnitFromTargetWeight(Weight newWeight)
        {
            Entity.DisplayUnit = (Int32)newWeight.Unit;
        }

        /// <summary>
        /// Gets the target weight from entity.
        /// </summary>
        /// <value>The target weight from entity.</value>
        public Weight TargetWeightFromEntity
        {
            get
            {
                var weightFromEntity = GetTargetWeightFromEntity();
                return weightFromEntity;
            }
        }

        Weight GetTargetWeightFromEntity()
        {
            var valueToUse = Entity.TargetWeight;
            var precisionToUse = Entity.TargetWeightPrecision;
            var unitToUse = Entity.TargetWeightUnit == null
                ? (WeightUnit?) null
                : (WeightUnit) Convert.ToUInt16(Entity.TargetWeightUnit.GetValueOrDefault());

            var customUnit = GetCustomUnitDefinitionOfTargetWeight();

            var weight = precisionToUse == null
                ? Weight.Create(valueToUse, unitToUse, customUnit)
                : Weight.Create(valueToUse, (Int32) precisionToUse.GetValueOrDefault(), unitToUse, customUnit);
            return weight;
        }

        ///<summary>
        ///Gets or sets the lower tolerance.
        ///</summary>
        public virtual Weight LowerTolerance
        {
            get
            {
                var valueToUse = Entity.LowerTolerance;
                var precisionToUse = Entity.LowerTolerancePrecision;
                var unitToUse = Entity.LowerToleranceUnit == null
                    ? (WeightUnit?) null
                    : (WeightUnit) Convert.ToUInt16(Entity.LowerToleranceUnit.GetValueOrDefault());
                var weight = precisionToUse == null
                    ? Weight.Create(valueToUse, unitToUse, CustomUnit)
                    : Weight.Create(valueToUse, (Int32) precisionToUse.GetValueOrDefault(), unitToUse, CustomUnit);
                return weight;
            }
            set
            {
                var oldWeight = LowerTolerance;
                if (value == oldWeight)
                {
                    return;
                }
                if (!AreTolerancesAndTargetWeightDefinable && value != null)
                {
                    throw new InvalidOperationException("Lower tolerance can not be set!");
                }

                CheckWriteAccess();

                if (value != null)
                {
                    var availableToleranceUnits = Method.AvailableToleranceUnits;
                    if (!availableToleranceUnits.Contains(value.Unit))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    var errorMsg = ValidateTolerance(value);
                    if (!String.IsNullOrEmpty(errorMsg))
                    {
                        throw new ArgumentOutOfRangeException("value", errorMsg);
                    }
                }

                Entity.LowerTolerance = value == null ? (Decimal?)null : value.Value;
                Entity.LowerTolerancePrecision = value == null ? (Int32?)null : value.Precision;
                if (value != null)
                {
                    Entity.LowerToleranceUnit = (Int32)value.Unit;
                }
                RegisterChange("LowerTolerance", oldWeight, value);
            }
        }

        ///<summary>
        ///Gets or sets the upper tolerance.
        ///</summary>
        public virtual Weight UpperTolerance
        {
            get
            {
                var valueToUse = Entity.UpperTolerance;
                var precisionToUse = Entity.UpperTolerancePrecision;
                var unitToUse = Entity.UpperToleranceUnit == null
                    ? (WeightUnit?)null
                    : (WeightUnit)Convert.ToUInt16(Entity.UpperToleranceUnit.GetValueOrDefault());
                var weight = precisionToUse == null
                    ? Weight.Create(valueToUse, unitToUse, CustomUnit)
                    : Weight.Create(valueToUse, (Int32)precisionToUse.GetValueOrDefault(), unitToUse, CustomUnit);
                return weight;
            }
            set
            {
                var oldWeight = UpperTolerance;
                if (value == oldWeight)
                {
                    return;
                }

                if (!AreTolerancesAndTargetWeightDefinable && value != null)
                {
                    throw new InvalidOperationException("Upper tolerance can not be set!");
                }

                CheckWriteAccess();

                if (value != null)
                {
                    var availableToleranceUnits = Method.AvailableToleranceUnits;
                    if (!availableToleranceUnits.Contains(value.Unit))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                    
                    var errorMsg = ValidateTolerance(value);
                    if (!String.IsNullOrEmpty(errorMsg))
                    {
                        throw new ArgumentOutOfRangeException("value", errorMsg);
                    }
                }
               
                Entity.UpperTolerance = value == null ? (Decimal?)null : value.Value;
                Entity.UpperTolerancePrecision = value == null ? (Int32?)null : value.Precision;
                if (value != null)
                {
                    Entity.UpperToleranceUnit = (Int32)value.Unit;
                }
                RegisterChange("UpperTolerance", oldWeight, value);
            }
        }

        /// <summary>
        /// Validates the tolerance.
        /// </summary>
        /// <param name="tolerance">The tolerance which shall be validated.</param>
        /// <returns>
        /// Returns empty string if tolerance is valid, else an error message.
        /// </returns>
        protected virtual String ValidateTolerance(Weight tolerance)
        {
            return ValidationHelper.ValidateTolerance(tolerance.Value, tolerance.Unit, CustomUnit);
        }

        /// <summary>
        /// Validates the new target weight.
        /// </summary>
        /// <param name="newTargetWeight">The new target weight.</param>
        /// <returns>Returns empty string if target weight is valid, else an error message.</returns>
        protected virtual String ValidateTargetWeight(Weight newTargetWeight)
        {
            var result = ValidationHelper.ValidateTargetWeight(newTargetWeight.Value, newTargetWeight.Unit, newTargetWeight.CustomUnit);
            return result;
        }

        /// <summary>
        /// Gets the loadcell
        /// </summary>
        protected ILoadcellSettings LoadcellSettings { get; private set; }

        /// <summary>
        /// Converts the target weight to the new display unit.
        /// </summary>
        /// <param name="targetWeight">The target weight.</param>
        /// <param name="newDisplayUnit">The new display unit.</param>
        /// <returns>The converted weight.</returns>
        protected virtual Weight ConvertTargetWeightToNewDisplayUnit(Weight targetWeight, WeightUnit newDisplayUnit)
        {
            var maximalWeight = ValidationHelper.GetMaximalWeight(targetWeight.Unit, LoadcellSettings, targetWeight.CustomUnit);
            var minimumWeight = ValidationHelper.GetMinimumWeight(targetWeight.Unit, LoadcellSettings, targetWeight.CustomUnit);

            var preConvertedWeight = targetWeight;
            if (targetWeight.Value > maximalWeight)
            {
                preConvertedWeight = Weight.Create(maximalWeight, (Int32?)null, targetWeight.Unit, targetWeight.CustomUnit);
            }
            else if (targetWeight.Value < minimumWeight)
            {
                preConvertedWeight = Weight.Create(minimumWeight, (Int32?)null, targetWeight.Unit, targetWeight.CustomUnit);
            }

            var convertedWeight = preConvertedWeight.ConvertTo(newDisplayUnit, CustomUnit);
            return convertedWeight;
        }

        /// <summary>
        /// Ensures the reset of target weight conversion.
        /// </summary>
        protected void EnsureResetOfTargetWeightConversion()
        {
            _targetWeightConvertedToDisplayUnit = null;
        }

        ///<summary>
        ///Makes sure, that the provided units contain all used.
        ///</summary>
        ///<returns>
        ///True, if all defined units are contained.
        ///</returns>
        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var activeUnitsArray = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();

            var definedUnits = new List<WeightUnit> {DisplayUnit};
            if (TargetWeight != null)
            {
                definedUnits.Add(TargetWeight.Unit);
            }
            if (LowerTolerance != null)
            {
                definedUnits.Add(LowerTolerance.Unit);
            }
            if (UpperTolerance != null)
            {
                definedUnits.Add(UpperTolerance.Unit);
            }
            var missingUnits = definedUnits.Where(u => u != WeightUnit.None).Distinct().Except(activeUnitsArray).Any();
            return !missingUnits;
        }

        /// <summary>
        /// Ensures that the current target weight is set on the entity.
        /// </summary>
        /// <remarks>
        /// 	<para>For predefined results, the target weight is not nullable, hence there can be cases,
        /// where the entity has no value, but a wanted value set. E.g. where the dialog was not opened,
        /// but a piece of code wants to activate a weighing result (and read the target weight from the entity).</para>
        /// </remarks>
        public virtual void EnsureCurrentTargetWeightIsSetOnEntity()
        {
            if (TargetWeight == null)
            {
                Entity.TargetWeight = null;
                Entity.TargetWeightPrecision = null;
                Entity.TargetWeightUnit = null;
                return;
            }

            Entity.TargetWeight = TargetWeight.Value;
            Entity.TargetWeightPrecision = TargetWeight.Precision;
            Entity.TargetWeightUnit = (Int32)TargetWeight.Unit;
            Entity.DisplayUnit = (Int32)TargetWeight.Unit;
        }

        /// <summary>
        /// Applies the availability of SmartTrac Import/Export.
        /// </summary>
        /// <param name="isAvailable">True, if SmartTrac I/O is available, false if not.</param>
        public void ApplyIsSmartTracAvailable(Boolean isAvailable)
        {
            _isSmartTracAvailable = isAvailable;
            if (!AreTolerancesAndTargetWeightDefinable)
            {
                LowerTolerance = null;
                UpperTolerance = null;
                TargetWeight = null;
            }
        }

        /// <summary>
        /// Updates the invalid units.
        /// </summary>
        /// <param name="activeUnits">The active units.</param>
        public override void UpdateInvalidUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var activeUnitsArray = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();
            var newCommonUnit = activeUnitsArray.Min();

            if (LowerTolerance != null)
            {
                if ((LowerTolerance.Unit != WeightUnit.None) && !activeUnitsArray.Contains(LowerTolerance.Unit))
                {
                    LowerTolerance = LowerTolerance.ConvertTo(newCommonUnit);
                }
            }

            if (UpperTolerance != null)
            {
                if ((UpperTolerance.Unit != WeightUnit.None) && !activeUnitsArray.Contains(UpperTolerance.Unit))
                {
                    UpperTolerance = UpperTolerance.ConvertTo(newCommonUnit);
                }
            }

            if (!activeUnitsArray.Contains(DisplayUnit))
            {
                DisplayUnit = newCommonUnit;
            }
            if (TargetWeight != null && !activeUnitsArray.Contains(TargetWeight.Unit))
            {
                var oldTargetUnit = TargetWeight.Unit;
                UpdateTargetWeightBecauseOfInvalidTargetUnit(oldTargetUnit, newCommonUnit);
            }
        }

        /// <summary>
        /// Gets the name of the target weight property (for the entity change registration).
        /// </summary>
        protected virtual String TargetWeightPropertyName
        {
            get { return "TargetWeight"; }
        }

        /// <summary>
        /// Updates the target weight because of invalid target unit.
        /// </summary>
        /// <param name="oldTargetUnit">The old target unit.</param>
        /// <param name="newTargetUnit">The new target unit.</param>
        protected virtual void UpdateTargetWeightBecauseOfInvalidTargetUnit(WeightUnit oldTargetUnit, WeightUnit newTargetUnit)
        {
            TargetWeight = TargetWeight.ConvertTo(newTargetUnit);
        }

        ///<summary>
        ///Returns, if the target and tolerance weight can and shall be defined by the user.
        ///</summary>
        protected virtual Boolean AreTolerancesAndTargetWeightDefinable
        {
            get { return _isSmartTracAvailable; }
        }

        /// <summary>
        /// Applies a change of the method property with the specified name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        protected override void ApplyMethodChanges(String propertyName)
        {
            base.ApplyMethodChanges(propertyName);
            if (String.IsNullOrEmpty(propertyName))
            {
                return;
            }
            switch (DaVinciStringHelper.ToLower(propertyName))
            {
                case "resultidcount":
                    ApplyNewResultIdCount(Method.ResultIdCount);
                    break;
                case "resultidmode1":
                    ApplyResultIdModeChange(1, Method.ResultIdMode1);
                    break;
                case "resultidmode2":
                    ApplyResultIdModeChange(2, Method.ResultIdMode2);
                    break;
                case "resultidmode3":
                    ApplyResultIdModeChange(3, Method.ResultIdMode3);
                    break;
                case "resultiddefault1":
                    NotifyResultIdValueChange(1, false);
                    break;
                case "resultiddefault2":
                    NotifyResultIdValueChange(2, false);
                    break;
                case "resultiddefault3":
                    NotifyResultIdValueChange(3, false);
                    break;
            }
        }

        void ApplyNewResultIdCount(Byte resultIdCount)
        {
            ChangeResultIdValuesOnEntity(() =>
            {
                switch (resultIdCount)
                {
                    case 0:
                        Entity.ResultIdValue1 = null;
                        Entity.ResultIdValue2 = null;
                        Entity.ResultIdValue3 = null;
                        break;
                    case 1:
                        Entity.ResultIdValue2 = null;
                        Entity.ResultIdValue3 = null;
                        break;
                    case 2:
                        Entity.ResultIdValue3 = null;
                        break;
                    case 3:
                        break;
                    default:
                        throw new InvalidOperationException("Unexpected result id count: " + resultIdCount);
                }
            });
        }

        void ApplyResultIdModeChange(Int32 resultId, IdentifierSuffix mode)
        {
            if (mode == IdentifierSuffix.Counter)
            {
                // Method stores the current iterator
                return;
            }
            ChangeResultIdValuesOnEntity(() =>
            {
                switch (resultId)
                {
                    case 1:
                        Entity.ResultIdValue1 = null;
                        break;
                    case 2:
                        Entity.ResultIdValue2 = null;
                        break;
                    case 3:
                        Entity.ResultIdValue3 = null;
                        break;
                    default:
                        throw new InvalidOperationException("Unexpected result id: " + resultId);
                }
            });
        }

        void ChangeResultIdValuesOnEntity(Action changeAction)
        {
            var oldResultIdValue1 = ResultIdValue1;
            var oldResultIdValue2 = ResultIdValue2;
            var oldResultIdValue3 = ResultIdValue3;

            changeAction();

            var newResultIdValue1 = ResultIdValue1;
            var newResultIdValue2 = ResultIdValue2;
            var newResultIdValue3 = ResultIdValue3;
            if (newResultIdValue1 != oldResultIdValue1)
            {
                NotifyResultIdValueChange(1, true);
            }
            if (newResultIdValue2 != oldResultIdValue2)
            {
                NotifyResultIdValueChange(2, true);
            }
            if (newResultIdValue3 != oldResultIdValue3)
            {
                NotifyResultIdValueChange(3, true);
            }
        }

        void NotifyResultIdValueChange(Int32 resultIdNumber, Boolean hasPersistedValueChanged)
        {
            OnPropertyChanged("ResultIdValue" + resultIdNumber, hasPersistedValueChanged);
        }

        /// <summary>
        /// Writes the audit trail.
        /// </summary>
        public override void WriteAuditTrail()
        {
            if (AuditTrailActionType == ActionType.None
                || (AuditTrailActionType == ActionType.StartModify && ParameterChanges.Any())
                || (AuditTrailActionType == ActionType.StartNewAdd && Registered))
            {
                var predefinedResult = Method.PredefinedItems;
                var methodName = predefinedResult
                    ? String.IsNullOrEmpty(ResultIdValue1) ? SortOrder.ToString(System.Globalization.CultureInfo.InvariantCulture) : ResultIdValue1
                    : Method.MethodName;
                var auditTrailObjectName = predefinedResult ? AuditTrailObjectName : AuditTrailAdHocObjectName;
                WriteAuditTrail(auditTrailObjectName, methodName);
            }
        }

        #region Custodia Interface

        Weight IWeighingInConfiguration.TargetWeight
        {
            get
            {
                return ServiceLock.Instance.DoSafe(() => TargetWeight);
            }
        }

        Weight IWeighingInConfiguration.UpperTargetTolerance
        {
            get
            {
                return ServiceLock.Instance.DoSafe(() => UpperTolerance);
            }
        }

        Weight IWeighingInConfiguration.LowerTargetTolerance
        {
            get
            {
                return ServiceLock.Instance.DoSafe(() => LowerTolerance);
            }
        }

        CustomUnitDefinition IWeighingInConfiguration.CustomUnit
        {
            get
            {
                return ServiceLock.Instance.DoSafe(() => CustomUnit);
            }
        }

        #endregion
    }
}
