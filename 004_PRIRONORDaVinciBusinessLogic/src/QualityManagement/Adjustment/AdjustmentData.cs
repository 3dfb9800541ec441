using System;
using System.Linq.Expressions;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Uptime;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Mtql;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Prototype for data-objects describing an occurred adjustment and it's result.
    /// </summary>
    public class AdjustmentData : DatabaseObject<AdjustmentData, AdjustmentHistory>
    {
        /// <summary>
        /// Creates a new AdjustmentData.
        /// </summary>
        public AdjustmentData() : this(new AdjustmentHistory())
        {

        }

        /// <summary>
        /// Creates a new AdjustmentData.
        /// </summary>
        internal AdjustmentData(AdjustmentHistory entity) : base(entity.ThrowIfNull(nameof(entity)))
        {
        }

        #region Public Propereties

        /// <summary>
        /// History records are not put into the audit trail.
        /// </summary>
        public override bool IsAuditTrailEnabled => false;
        public override bool IsNew => Entity.IsNew;
        ///<inheritdoc />
        public override long SortOrder { get => EntityId; set { } }

        /// <summary>
        /// Gets the EntityId of the task.
        /// </summary>
        public long EntityId => Entity.EntityId ?? 0;
        ///<summary>
        /// Gets the time of creation.
        /// </summary>
        public DateTime CreatedAt => Entity.CreatedAt.ToLocalTime();
        /// <summary>
        /// The enum is stored as its int value; the setter raises PropertyChanged only on a real
        /// change.
        /// </summary>
        public AdjustmentType AdjustmentType { get => (AdjustmentType)Entity.AdjustmentType; internal set { if ((int)value != Entity.AdjustmentType) { Entity.AdjustmentType = (int)value; OnPropertyChanged(nameof(AdjustmentType)); } } }
        public AdjustmentTrigger Trigger { get => (AdjustmentTrigger)Entity.Trigger; internal set { if ((int)value != Entity.Trigger) { Entity.Trigger = (int)value; OnPropertyChanged(nameof(Trigger)); } } }
        /// <summary>
        /// Dates are stored in UTC and returned in local time. The incoming value is turned into
        /// UTC before comparing, so setting the same instant in local time raises no change.
        /// </summary>
        public DateTime StartDate { get => Entity.StartDate.ToLocalTime(); internal set { value = value.ToUniversalTime(); if (value != Entity.StartDate) { Entity.StartDate = value; OnPropertyChanged(nameof(StartDate)); } } }
        public DateTime EndDate { get => Entity.EndDate.ToLocalTime(); internal set { value = value.ToUniversalTime(); if (value != Entity.EndDate) { Entity.EndDate = value; OnPropertyChanged(nameof(EndDate)); } } }

        /// <summary>
        /// True when either the final or the as-found result is Success or AsFoundInTol. A
        /// cancelled final result, any non-cancelled as-found result, or a missing as-left result
        /// makes it false.
        /// </summary>
        public bool Adjusted
        {
            get
            {
                if (Result == AdjustmentOutcome.Passed || Result == AdjustmentOutcome.AsFoundInTol ||
                    AsFoundResult == AdjustmentOutcome.Passed || AsFoundResult == AdjustmentOutcome.AsFoundInTol)
                    return true;

                if (Result == AdjustmentOutcome.Canceled ||
                    (AsFoundResult.HasValue && AsFoundResult != AdjustmentOutcome.Canceled) ||
                    !AsLeftResult.HasValue)
                    return false;

                // Only reached with no as-found result (or a cancelled one) and an as-left result
                // present, so the as-left outcome alone decides.
                return AsLeftResult != AdjustmentOutcome.Canceled;
            }
        }
        /// <summary>
        /// Gets the name of the user by whome the adjustment was initiated.
        /// </summary>
        public string UserName { get => Entity.UserName; internal set { if (value != Entity.UserName) { Entity.UserName = value; OnPropertyChanged(nameof(UserName)); } } }
        /// <summary>
        /// Gets the id of the adjustment definition that s responsible for this adjustment, if the adjustment was initiated automatically.
        /// </summary>
        public Guid? ExternalId { get => Entity.ExternalId; internal set { if (value != Entity.ExternalId) { Entity.ExternalId = value; OnPropertyChanged(nameof(ExternalId)); } } }
        /// <summary>
        /// Gets the final result of the adjustment.
        /// </summary>
        public AdjustmentOutcome Result
        {
            // Result2 holds the detailed outcome and wins when present; records written before it
            // existed have only Result, so the getter falls back to that.
            get => (AdjustmentOutcome?)Entity.Result2 ?? (AdjustmentOutcome)Entity.Result;
            internal set
            {
                // A null Result2 forces a write even when the value equals the fallback from
                // Result, so the detailed column always gets filled on the first set.
                var isChanged = Entity.Result2 == null || value != Result;
                if (isChanged)
                {
                    Entity.Result2 = (int)value;

                    AdjustmentOutcome adjustmentOutcome;
                    // Result keeps only the coarse outcome: both AsFoundInTolLeftError and
                    // AdjustmentError are stored as Failed, AsFoundInTolLeftWarning as PassedWithWarning, and
                    // every other value unchanged. Result2 keeps the exact value.
                    switch (value)
                    {
                        case AdjustmentOutcome.AsFoundInTolLeftError:
                        case AdjustmentOutcome.AdjustmentError:
                            adjustmentOutcome = AdjustmentOutcome.Failed;
                            break;
                        case AdjustmentOutcome.AsFoundInTolLeftWarning:
                            adjustmentOutcome = AdjustmentOutcome.PassedWithWarning;
                            break;
                        default:
                            adjustmentOutcome = value;
                            break;
                    }

                    Entity.Result = (int)adjustmentOutcome;

                    OnPropertyChanged(nameof(Result));
                }
            }
        }
        /// <summary>
        /// Gets whether or not the adjustment was started with the terminal in level, if needed by the adjustment.
        /// </summary>
        public bool? InLevel { get => Entity.InLevel; internal set { if (value != Entity.InLevel) { Entity.InLevel = value; OnPropertyChanged(nameof(InLevel)); } } }
        /// <summary>
        /// Gets the temperature in the weighing area at the start of the adjustment against the temperature sensor 1.
        /// </summary>
        public decimal? Temperature { get => Entity.Temperature; internal set { if (value != Entity.Temperature) { Entity.Temperature = value; OnPropertyChanged(nameof(Temperature)); } } }
        /// <summary>
        /// Gets the temperature in the weighing area at the start of the adjustment against the temperature sensor 2.
        /// </summary>
        public decimal? Temperature2 { get => Entity.Temperature2; internal set { if (value != Entity.Temperature2) { Entity.Temperature2 = value; OnPropertyChanged(nameof(Temperature2)); } } }
        /// <summary>
        /// Gets the adjusted value of the test weight.
        /// </summary>
        public decimal? AdjustedValue { get => Entity.AdjustedValue; internal set { if (value != Entity.AdjustedValue) { Entity.AdjustedValue = value; OnPropertyChanged(nameof(AdjustedValue)); } } }
        /// <summary>
        /// Gets the <see cref="WeightUnit"/> of the value <see cref="AdjustedValue"/>
        /// </summary>
        public WeightUnit? AdjustedValueUnit { get => (WeightUnit?)checked((ushort?)Entity.AdjustedValueUnit); internal set { if ((int?)value != Entity.AdjustedValueUnit) { Entity.AdjustedValueUnit = (int?)value; OnPropertyChanged(nameof(AdjustedValueUnit)); } } }
        /// <summary>
        /// Gets the value of an WML-WARN tolerance, valid for the asfound and asleft measurements.
        /// </summary>
        public decimal? WarningToleranceValue { get => Entity.WarnLimit; internal set { if (value != Entity.WarnLimit) { Entity.WarnLimit = value; OnPropertyChanged(nameof(WarningToleranceValue)); } } }
        /// <summary>
        /// Gets the <see cref="WeightUnit"/> of the value <see cref="WarningToleranceValue"/>
        /// </summary>
        public WeightUnit? WarningToleranceUnit { get => (WeightUnit?)checked((ushort?)Entity.WarnLimitUnit); internal set { if ((int?)value != Entity.WarnLimitUnit) { Entity.WarnLimitUnit = (int?)value; OnPropertyChanged(nameof(WarningToleranceUnit)); } } }
        /// <summary>
        /// Gets the value of an WML-ERROR tolerance, valid for the asfound and asleft measurements.
        /// </summary>
        public decimal? ErrorToleranceValue { get => Entity.ErrorLimit; internal set { if (value != Entity.ErrorLimit) { Entity.ErrorLimit = value; OnPropertyChanged(nameof(ErrorToleranceValue)); } } }
        /// <summary>
        /// Gets the <see cref="WeightUnit"/> of the value <see cref="ErrorToleranceValue"/>
        /// </summary>
        public WeightUnit? ErrorToleranceUnit { get => (WeightUnit?)checked((ushort?)Entity.ErrorLimitUnit); internal set { if ((int?)value != Entity.ErrorLimitUnit) { Entity.ErrorLimitUnit = (int?)value; OnPropertyChanged(nameof(ErrorToleranceUnit)); } } }
        /// <summary>
        /// Gets the DateTime the adjusted value, upon which the scale should operate, has been determined.
        /// </summary>
        public DateTime? AdjustmentTimestamp
        {
            get => Entity.Timestamp?.ToLocalTime();
            internal set
            {
                // Converted before comparing so that a local and a UTC value for the same instant
                // count as equal; null stays null.
                var universalValue = value?.ToUniversalTime();
                if (universalValue != Entity.Timestamp)
                {
                    Entity.Timestamp = universalValue;
                    OnPropertyChanged(nameof(AdjustmentTimestamp));
                }
            }
        }
        /// <summary>
        /// Gets the result of the wml measurements before any adjustments took place.
        /// </summary>
        public AdjustmentOutcome? AsFoundResult { get => (AdjustmentOutcome?)Entity.AsFoundResult; internal set { if ((int?)value != Entity.AsFoundResult) { Entity.AsFoundResult = (int?)value; OnPropertyChanged(nameof(AsFoundResult)); } } }
        /// <summary>
        /// Gets the deviation, in percent, of the first as-found wml measurement.
        /// </summary>
        public decimal? AsFoundDeviation { get => Entity.AsFoundDeviation; internal set { if (value != Entity.AsFoundDeviation) { Entity.AsFoundDeviation = value; OnPropertyChanged(nameof(AsFoundDeviation)); } } }
        /// <summary>
        /// Gets the unit of <see cref="AsFoundDeviation"/>.
        /// </summary>
        public WeightUnit? AsFoundDeviationUnit { get => (WeightUnit?)checked((ushort?)Entity.AsFoundDeviationUnit); internal set { if ((int?)value != Entity.AsFoundDeviationUnit) { Entity.AsFoundDeviationUnit = (int?)value; OnPropertyChanged(nameof(AsFoundDeviationUnit)); } } }
        /// <summary>
        /// Gets the result of the wml measurements after any potentail mechanical and electronical adjustments have taken place.
        /// </summary>
        public AdjustmentOutcome? AsLeftResult { get => (AdjustmentOutcome?)Entity.AsLeftResult; internal set { if ((int?)value != Entity.AsLeftResult) { Entity.AsLeftResult = (int?)value; OnPropertyChanged(nameof(AsLeftResult)); } } }
        /// <summary>
        /// Gets the deviation, in percent, of the first as-left wml measurement.
        /// </summary>
        public decimal? AsLeftDeviation { get => Entity.AsLeftDeviation; internal set { if (value != Entity.AsLeftDeviation) { Entity.AsLeftDeviation = value; OnPropertyChanged(nameof(AsLeftDeviation)); } } }
        /// <summary>
        /// Gets the unit of <see cref="AsLeftDeviation"/>.
        /// </summary>
        public WeightUnit? AsLeftDeviationUnit { get => (WeightUnit?)checked((ushort?)Entity.AsLeftDeviationUnit); internal set { if ((int?)value != Entity.AsLeftDeviationUnit) { Entity.AsLeftDeviationUnit = (int?)value; OnPropertyChanged(nameof(AsLeftDeviationUnit)); } } }
        /// <summary>
        /// Gets the PRIRONOR-ID of the used test weights batch.
        /// </summary>
        public long? TestWeightId { get => Entity.TestWeightId; internal set { if (value != Entity.TestWeightId) { Entity.TestWeightId = value; OnPropertyChanged(nameof(TestWeightId)); } } }
        /// <summary>
        /// Gets the <see cref="AdjustmentMethod"/> used to calculate the AdjustmentData.
        /// </summary>
        public AdjustmentMethod Method { get => (AdjustmentMethod)checked((ushort)Entity.Method); internal set { if ((int)value != Entity.Method) { Entity.Method = (int)value; OnPropertyChanged(nameof(Method)); } } }
        /// <summary>
        /// Gets the reference weight used to calculate the linearization.
        /// </summary>
        public decimal? ReferenceWeight { get => Entity.ReferenceWeight; internal set { if (value != Entity.ReferenceWeight) { Entity.ReferenceWeight = value; OnPropertyChanged(nameof(ReferenceWeight)); } } }
        /// <summary>
        /// Gets the <see cref="WeightUnit"/> of the value <see cref="ReferenceWeight"/>
        /// </summary>
        public WeightUnit? ReferenceWeightUnit { get => (WeightUnit?)checked((ushort?)Entity.ReferenceWeightUnit); internal set { if ((int?)value != Entity.ReferenceWeightUnit) { Entity.ReferenceWeightUnit = (int?)value; OnPropertyChanged(nameof(ReferenceWeightUnit)); } } }
        /// <summary>
        /// Gets the bridge startup time in seconds.
        /// </summary>
        public int BridgeUptime { get => Entity.BridgeUptime; internal set { if (value != Entity.BridgeUptime) { Entity.BridgeUptime = value; OnPropertyChanged(nameof(BridgeUptime)); } } }
        /// <summary>
        /// Gets the weighing mode used for automatic adjustment.
        /// </summary>
        public Devices.Loadcell.Generated.WeighingMode WeighingMode { get => (Devices.Loadcell.Generated.WeighingMode)checked((ushort)Entity.WeighingMode); internal set { if ((int)value != Entity.WeighingMode) { Entity.WeighingMode = (int)value; OnPropertyChanged(nameof(WeighingMode)); } } }
        /// <summary>
        /// Gets the environment mode used for automatic adjustment.
        /// </summary>
        public Devices.Loadcell.Generated.EnvironmentMode EnvironmentMode { get => (Devices.Loadcell.Generated.EnvironmentMode)checked((ushort)Entity.EnvironmentMode); internal set { if ((int)value != Entity.EnvironmentMode) { Entity.EnvironmentMode = (int)value; OnPropertyChanged(nameof(EnvironmentMode)); } } }
        /// <summary>
        /// Gets the value release mode used for automatic adjustment.
        /// </summary>
        public Devices.Loadcell.Generated.ValueReleaseMode ValueReleaseMode { get => (Devices.Loadcell.Generated.ValueReleaseMode)checked((ushort)Entity.ValueReleaseMode); internal set { if ((int)value != Entity.ValueReleaseMode) { Entity.ValueReleaseMode = (int)value; OnPropertyChanged(nameof(ValueReleaseMode)); } } }
        /// <summary>
        /// Gets a value indicating whether an zero drift compensation is active.
        /// </summary>
        public bool ZeroDriftCompensation { get => Entity.ZeroDriftCompensation; internal set { if (value != Entity.ZeroDriftCompensation) { Entity.ZeroDriftCompensation = value; OnPropertyChanged(nameof(ZeroDriftCompensation)); } } }

        #endregion

        /// <summary>
        /// Writes this record once, inside a lock transaction scope; a second call, or a call on a
        /// loaded record, throws because IsNew is false.
        /// </summary>
        internal void Save()
        {
            // The 'Result' field was not replaced by 'Result2' on the adjustment history data model.
            // In order to keep the compatibility into the database, we simply repeat here the result for both fields.
            if (Entity.Result2 == null)
            {
                // Result2 is filled from Result before saving so both columns carry a value, even
                // when Result2 was never set through the property.
                Entity.Result2 = Entity.Result;
            }
            // The IsNew check comes after Result2 is filled, so a call that throws has still
            // changed the entity in memory.
            if (!IsNew)
                throw new InvalidOperationException("History has already been saved!");

            var repo = ServiceLocator.Default.GetInstance<IQualityManagementDal>();

            using (var ts = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                SaveAll(new[] {this}, repo.AdjustmentHistoryRepository);
                // Complete marks the scope to commit; an exception in SaveAll leaves the scope
                // uncompleted and the save is not committed.
                ts.Complete();
            }
        }

        /// <summary>
        /// A history record keeps no state that needs restoring, so Reset does nothing.
        /// </summary>
        protected internal override void Reset()
        {

        }
    }
}
