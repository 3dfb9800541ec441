/*
 * Wraps a RoutineTestStepHistory entity, held by the DatabaseObject base as Entity, and exposes
 * its stored columns as typed properties. Stored ints become enums, nullable ints become
 * WeightUnit or LftMode through checked casts, and tolerance limits are read back with their saved
 * precision. Each internal setter compares the new value with what is stored and only writes and
 * raises OnPropertyChanged when they differ. The gross, net and tare setters also notify their
 * formatted string counterparts. The three dosing values are kept in private fields rather than on
 * the entity, and the test weight is fetched through a service resolved from the service locator
 * using TestWeightId.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;

    using IInstanceProvider = PRIRONOR.Spectra.BaseFramework.Ioc.IInstanceProvider;

    /// <summary>
    /// Properties other than the dosing ones read from and write to Entity, the
    /// RoutineTestStepHistory handed to the base constructor, so a change made here is a change to
    /// that entity object.
    /// </summary>
    public sealed class RoutineTestStepData : DatabaseObject<RoutineTestStepData, RoutineTestStepHistory>
    {
        /// <summary>
        /// Kept only in this instance, not on Entity, so an instance built around an existing
        /// entity starts with null here, and Reset does not touch it.
        /// </summary>
        private int? _dosingDurationInS;
        private RoutineTestDosingDurationResult? _dosingDurationResult;
        private RoutineTestDosingResult? _dosingResult;

        /// <summary>
        /// Starts a step around a brand-new history entity, so IsNew and SortOrder reflect that
        /// entity until it is stored.
        /// </summary>
        public RoutineTestStepData()
        : this(new RoutineTestStepHistory())
        {
        }

        /// <summary>
        /// Wraps an existing entity; the argument passes through ParameterHelper.ThrowIfNull before
        /// reaching the base, so null is never stored as Entity.
        /// </summary>
        internal RoutineTestStepData(RoutineTestStepHistory entity)
        : base(ParameterHelper.ThrowIfNull(entity, "entity"))
        {
        }

        /// <summary>
        /// Gets a value indicating whether [is audit trail enabled].
        /// </summary>
        /// <value><c>true</c> if [is audit trail enabled]; otherwise, <c>false</c>.</value>
        public override bool IsAuditTrailEnabled
        {
            // Constant false, whatever the entity holds, so no step change is treated as
            // audit-trailed by the base.
            get { return false; }
        }

        public override bool IsNew
        {
            get
            {
                return this.Entity.IsNew;
            }
        }

        public override long SortOrder
        {
            get
            {
                // Sorting follows the entity id; a step whose EntityId is still null sorts as 0,
                // ahead of every stored step with a positive id.
                return this.Entity.EntityId ?? 0;
            }

            // Assignments are discarded, so the order can only change through the entity id.
            [ExcludeFromCodeCoverage]
            set
            {
                /*ignore*/
            }
        }

        public long TestId
        {
            get
            {
                return this.Entity.RoutineTestId;
            }

            internal set
            {
                // The equality guard keeps repeated assignments of the same id from raising
                // PropertyChanged again; the other setters below follow the same pattern.
                if (value != this.Entity.RoutineTestId)
                {
                    this.Entity.RoutineTestId = value;
                    this.OnPropertyChanged("TestId");
                }
            }
        }

        public long? TestWeightId
        {
            get
            {
                return this.Entity.TestWeightId;
            }

            internal set
            {
                if (value != this.Entity.TestWeightId)
                {
                    this.Entity.TestWeightId = value;
                    this.OnPropertyChanged("TestWeightId");
                }
            }
        }

        public long OriginalId
        {
            get
            {
                return this.Entity.OriginalId;
            }

            internal set
            {
                if (value != this.Entity.OriginalId)
                {
                    this.Entity.OriginalId = value;
                    this.OnPropertyChanged("OriginalId");
                }
            }
        }

        public DateTime CreatedAt
        {
            get
            {
                // DateTime.ToLocalTime converts a value whose Kind is Utc or Unspecified from UTC
                // to local time and returns a Local value unchanged, so the Kind loaded with the
                // entity decides the result.
                return this.Entity.CreatedAt.ToLocalTime();
            }
        }

        public RoutineTestStepType StepType
        {
            get
            {
                // The plain int-to-enum cast does not check that the stored number is a defined
                // RoutineTestStepType member; an unknown number comes back as an undefined enum
                // value.
                return (RoutineTestStepType)this.Entity.StepType;
            }

            internal set
            {
                if ((int)value != this.Entity.StepType)
                {
                    this.Entity.StepType = (int)value;
                    this.OnPropertyChanged("StepType");
                }
            }
        }

        public decimal? WarningToleranceValue
        {
            get
            {
                // A null WarnLimit yields null whatever WarnLimitPrecision holds; otherwise the
                // stored limit goes through NumberHelper.EnsurePrecision together with the
                // precision saved when it was set.
                return this.Entity.WarnLimit.HasValue ? NumberHelper.EnsurePrecision(this.Entity.WarnLimit.Value, this.Entity.WarnLimitPrecision) : default(decimal?);
            }

            internal set
            {
                // Compares against the getter's precision-adjusted value rather than the raw
                // column. On a change it writes both the limit and the precision
                // NumberHelper.GetPrecision derives from it, and a null value clears both columns.
                if (!NumberHelper.IsSame(this.WarningToleranceValue, value))
                {
                    this.Entity.WarnLimit = value;
                    this.Entity.WarnLimitPrecision = value.HasValue ? NumberHelper.GetPrecision(value.Value) : default(int?);
                    this.OnPropertyChanged("WarningToleranceValue");
                }
            }
        }

        public WeightUnit? WarningToleranceUnit
        {
            get
            {
                // The checked cast throws OverflowException for a stored unit outside 0..65535. A
                // stored -1, for example, throws rather than wrapping to 65535.
                return this.Entity.WarnLimitUnit.HasValue ? (WeightUnit)checked((ushort)this.Entity.WarnLimitUnit.Value) : default(WeightUnit?);
            }

            internal set
            {
                // Both sides are int?, so null against null counts as unchanged, while null
                // against a stored value, or the reverse, counts as a change.
                if ((value.HasValue ? (int)value.Value : default(int?)) != this.Entity.WarnLimitUnit)
                {
                    this.Entity.WarnLimitUnit = value.HasValue ? (int)value.Value : default(int?);
                    this.OnPropertyChanged("WarningToleranceUnit");
                }
            }
        }

        public decimal? ErrorToleranceValue
        {
            get
            {
                // Same scheme as the warning limit, with ErrorLimitPrecision read back alongside
                // ErrorLimit.
                return this.Entity.ErrorLimit.HasValue ? NumberHelper.EnsurePrecision(this.Entity.ErrorLimit.Value, this.Entity.ErrorLimitPrecision) : default(decimal?);
            }

            internal set
            {
                // As with the warning limit, a change writes the precision derived from the new
                // value, and null clears both columns.
                if (!NumberHelper.IsSame(this.ErrorToleranceValue, value))
                {
                    this.Entity.ErrorLimit = value;
                    this.Entity.ErrorLimitPrecision = value.HasValue ? NumberHelper.GetPrecision(value.Value) : default(int?);
                    this.OnPropertyChanged("ErrorToleranceValue");
                }
            }
        }

        public WeightUnit? ErrorToleranceUnit
        {
            get
            {
                // Checked cast as for the warning unit, so an out-of-range stored number throws
                // instead of producing a wrapped unit.
                return this.Entity.ErrorLimitUnit.HasValue ? (WeightUnit)checked((ushort)this.Entity.ErrorLimitUnit.Value) : default(WeightUnit?);
            }

            internal set
            {
                if ((value.HasValue ? (int)value.Value : default(int?)) != this.Entity.ErrorLimitUnit)
                {
                    this.Entity.ErrorLimitUnit = value.HasValue ? (int)value.Value : default(int?);
                    this.OnPropertyChanged("ErrorToleranceUnit");
                }
            }
        }

        public string ResultId
        {
            get
            {
                return this.Entity.ResultId;
            }

            internal set
            {
                // String comparison with != is ordinal and case-sensitive, so a value differing
                // only in case is written and notified.
                if (value != this.Entity.ResultId)
                {
                    this.Entity.ResultId = value;
                    this.OnPropertyChanged("ResultId");
                }
            }
        }

        public RoutineTestStepResult Result
        {
            get
            {
                // Unchecked enum cast as for StepType; the stored int is returned as a
                // RoutineTestStepResult even if it names no member.
                return (RoutineTestStepResult)this.Entity.Result;
            }

            internal set
            {
                if ((int)value != this.Entity.Result)
                {
                    this.Entity.Result = (int)value;
                    this.OnPropertyChanged("Result");
                }
            }
        }

        public DateTime? ResultTimestamp
        {
            get
            {
                return this.Entity.ResultTimestamp;
            }

            internal set
            {
                // Null and non-null differ; two values are compared with DateTime equality, which
                // looks only at ticks and ignores Kind, so a UTC and a Local value with equal
                // ticks count as the same.
                if (value.HasValue != this.Entity.ResultTimestamp.HasValue || (value.HasValue && value.GetValueOrDefault() != this.Entity.ResultTimestamp.GetValueOrDefault()))
                {
                    this.Entity.ResultTimestamp = value;
                    this.OnPropertyChanged("ResultTimestamp");
                }
            }
        }

        public LftMode? LegalForTrade
        {
            get
            {
                // Checked ushort cast into LftMode; a stored number outside 0..65535 throws
                // OverflowException.
                return this.Entity.LegalForTrade.HasValue ? (LftMode)checked((ushort)this.Entity.LegalForTrade.Value) : default(LftMode?);
            }

            internal set
            {
                if ((value.HasValue ? (int)value.Value : default(int?)) != this.Entity.LegalForTrade)
                {
                    this.Entity.LegalForTrade = value.HasValue ? (int)value.Value : default(int?);
                    this.OnPropertyChanged("LegalForTrade");
                }
            }
        }

        public bool? InLevel
        {
            get
            {
                return this.Entity.InLevel;
            }

            internal set
            {
                if (value != this.Entity.InLevel)
                {
                    this.Entity.InLevel = value;
                    this.OnPropertyChanged("InLevel");
                }
            }
        }

        public bool? IsInLevelRequirementFulfilled
        {
            get
            {
                // Backed by the InLevelResult column, not InLevel; the two flags are stored
                // separately.
                return this.Entity.InLevelResult;
            }

            internal set
            {
                if (value != this.Entity.InLevelResult)
                {
                    this.Entity.InLevelResult = value;
                    this.OnPropertyChanged("IsInLevelRequirementFulfilled");
                }
            }
        }

        public bool? BelowMinWeigh
        {
            get
            {
                return this.Entity.BelowMinWeigh;
            }

            internal set
            {
                if (value != this.Entity.BelowMinWeigh)
                {
                    this.Entity.BelowMinWeigh = value;
                    this.OnPropertyChanged("BelowMinWeigh");
                }
            }
        }

        public bool? StableWeight
        {
            get
            {
                return this.Entity.StableWeight;
            }

            internal set
            {
                if (value != this.Entity.StableWeight)
                {
                    this.Entity.StableWeight = value;
                    this.OnPropertyChanged("StableWeight");
                }
            }
        }

        public string GrossWeight
        {
            get
            {
                // The value and its precision, widened from byte to int, go to
                // WeightHelper.GetFormattedWeight; a null result from it becomes an empty string,
                // so bindings never see null.
                return WeightHelper.GetFormattedWeight(this.GrossWeightValue, (int?)this.GrossWeightPrecision) ?? string.Empty;
            }
        }
        public decimal? GrossWeightValue
        {
            get
            {
                return this.Entity.GrossWeight;
            }

            internal set
            {
                // Two notifications are raised, because the formatted GrossWeight string depends
                // on this value as well as on GrossWeightPrecision.
                if (value != this.Entity.GrossWeight)
                {
                    this.Entity.GrossWeight = value;
                    this.OnPropertyChanged("GrossWeightValue");
                    this.OnPropertyChanged("GrossWeight");
                }
            }
        }

        public byte? GrossWeightPrecision
        {
            get
            {
                // Checked byte cast: a stored precision below 0 or above 255 throws
                // OverflowException instead of being truncated.
                return this.Entity.GrossWeightPrecision.HasValue ? checked((byte)this.Entity.GrossWeightPrecision.Value) : default(byte?);
            }

            internal set
            {
                // The byte? is lifted to int? for the comparison, so a precision of 3 against a
                // stored 3 is unchanged and null against null is unchanged.
                if (value != this.Entity.GrossWeightPrecision)
                {
                    this.Entity.GrossWeightPrecision = value.HasValue ? (int?)value.Value : null;
                    this.OnPropertyChanged("GrossWeightPrecision");
                    this.OnPropertyChanged("GrossWeight");
                }
            }
        }

        public string NetWeight
        {
            get
            {
                // Formatted like GrossWeight, from NetWeightValue and NetWeightPrecision, with
                // null turned into an empty string.
                return WeightHelper.GetFormattedWeight(this.NetWeightValue, (int?)this.NetWeightPrecision) ?? string.Empty;
            }
        }

        public decimal? NetWeightValue
        {
            get
            {
                return this.Entity.NetWeight;
            }

            internal set
            {
                // Raises change for both the raw value and the formatted NetWeight string; the net
                // precision also feeds WeightDeviation and WeightDeviationPrecisionValue.
                if (value != this.Entity.NetWeight)
                {
                    this.Entity.NetWeight = value;
                    this.OnPropertyChanged("NetWeightValue");
                    this.OnPropertyChanged("NetWeight");
                }
            }
        }

        public byte? NetWeightPrecision
        {
            get
            {
                // Same checked byte conversion as the gross precision; this precision is also used
                // to format the deviation.
                return this.Entity.NetWeightPrecision.HasValue ? checked((byte)this.Entity.NetWeightPrecision.Value) : default(byte?);
            }

            internal set
            {
                if (value != this.Entity.NetWeightPrecision)
                {
                    // Raises change only for the precision and the formatted NetWeight string.
                    this.Entity.NetWeightPrecision = value.HasValue ? (int?)value.Value : null;
                    this.OnPropertyChanged("NetWeightPrecision");
                    this.OnPropertyChanged("NetWeight");
                }
            }
        }

        public WeightUnit? WeightUnit
        {
            get
            {
                return this.Entity.WeightUnit.HasValue ? (WeightUnit)checked((ushort)this.Entity.WeightUnit.Value) : default(WeightUnit?);
            }

            internal set
            {
                if ((value.HasValue ? (int)value.Value : default(int?)) != this.Entity.WeightUnit)
                {
                    this.Entity.WeightUnit = value.HasValue ? (int)value.Value : default(int?);
                    this.OnPropertyChanged("WeightUnit");
                }
            }
        }

        public string TareName
        {
            get
            {
                return this.Entity.TareName;
            }

            internal set
            {
                if (value != this.Entity.TareName)
                {
                    this.Entity.TareName = value;
                    this.OnPropertyChanged("TareName");
                }
            }
        }

        public decimal? MinTareWeight
        {
            get
            {
                // Stored and returned as is; unlike the tolerance limits, no precision is derived
                // or applied when this value is set.
                return this.Entity.MinTareWeight;
            }

            internal set
            {
                if (value != this.Entity.MinTareWeight)
                {
                    this.Entity.MinTareWeight = value;
                    this.OnPropertyChanged("MinTareWeight");
                }
            }
        }

        public int? MinTareWeightPrecision
        {
            get
            {
                // Stored and returned as a plain int?, without the checked byte conversion the
                // gross, net and tare precisions go through.
                return this.Entity.MinTareWeightPrecision;
            }

            internal set
            {
                if (value != this.Entity.MinTareWeightPrecision)
                {
                    this.Entity.MinTareWeightPrecision = value;
                    this.OnPropertyChanged("MinTareWeightPrecision");
                }
            }
        }

        public WeightUnit? MinTareUnit
        {
            get
            {
                // Checked ushort cast as for the other units; an out-of-range stored number
                // throws.
                return this.Entity.MinTareUnit.HasValue ? (WeightUnit)checked((ushort)this.Entity.MinTareUnit.Value) : default(WeightUnit?);
            }

            internal set
            {
                if ((value.HasValue ? (int)value.Value : default(int?)) != this.Entity.MinTareUnit)
                {
                    this.Entity.MinTareUnit = value.HasValue ? (int)value.Value : default(int?);
                    this.OnPropertyChanged("MinTareUnit");
                }
            }
        }

        public string TareWeight
        {
            get
            {
                // Formatted from TareWeightValue and TareWeightPrecision, with null turned into an
                // empty string.
                return WeightHelper.GetFormattedWeight(this.TareWeightValue, (int?)this.TareWeightPrecision) ?? string.Empty;
            }
        }

        public decimal? TareWeightValue
        {
            get
            {
                return this.Entity.TareWeight;
            }

            internal set
            {
                // Like gross and net, notifies both the raw value and the formatted TareWeight
                // string.
                if (value != this.Entity.TareWeight)
                {
                    this.Entity.TareWeight = value;
                    this.OnPropertyChanged("TareWeightValue");
                    this.OnPropertyChanged("TareWeight");
                }
            }
        }

        public byte? TareWeightPrecision
        {
            get
            {
                return this.Entity.TareWeightPrecision.HasValue ? checked((byte)this.Entity.TareWeightPrecision.Value) : default(byte?);
            }

            internal set
            {
                if (value != this.Entity.TareWeightPrecision)
                {
                    this.Entity.TareWeightPrecision = value.HasValue ? (int?)value.Value : null;
                    this.OnPropertyChanged("TareWeightPrecision");
                    this.OnPropertyChanged("TareWeight");
                }
            }
        }

        public WeightUnit? TareUnit
        {
            get
            {
                return this.Entity.TareUnit.HasValue ? (WeightUnit)checked((ushort)this.Entity.TareUnit.Value) : default(WeightUnit?);
            }

            internal set
            {
                if ((value.HasValue ? (int)value.Value : default(int?)) != this.Entity.TareUnit)
                {
                    this.Entity.TareUnit = value.HasValue ? (int)value.Value : default(int?);
                    this.OnPropertyChanged("TareUnit");
                }
            }
        }

        public string WeightDeviation
        {
            get
            {
                // No precision column exists for the deviation, so NetWeightPrecision is used;
                // with a net precision of 2, for example, the deviation is formatted with 2 as its
                // precision argument.
                return WeightHelper.GetFormattedWeight(this.WeightDeviationValue, (int?)this.NetWeightPrecision) ?? string.Empty;
            }
        }

        public decimal? WeightDeviationValue
        {
            get
            {
                return this.Entity.WeightDeviation;
            }

            internal set
            {
                // Only the formatted WeightDeviation name is raised on a change here, not
                // WeightDeviationValue.
                if (value != this.Entity.WeightDeviation)
                {
                    this.Entity.WeightDeviation = value;
                    this.OnPropertyChanged("WeightDeviation");
                }
            }
        }

        public RoutineTestDeviationResult? DeviationResult
        {
            get
            {
                // Unchecked int-to-enum cast, so no overflow check applies; a stored number that
                // is not a defined member still comes back as that number.
                return this.Entity.DeviationResult.HasValue ? (RoutineTestDeviationResult)this.Entity.DeviationResult.Value : default(RoutineTestDeviationResult?);
            }

            internal set
            {
                if ((value.HasValue ? (int)value.Value : default(int?)) != this.Entity.DeviationResult)
                {
                    this.Entity.DeviationResult = value.HasValue ? (int)value.Value : default(int?);
                    this.OnPropertyChanged("DeviationResult");
                }
            }
        }

        public int? DosingDurationInS
        {
            get
            {
                // Served from the private field, so the value lives only as long as this instance.
                return this._dosingDurationInS;
            }

            internal set
            {
                if (value != this._dosingDurationInS)
                {
                    this._dosingDurationInS = value;
                    this.OnPropertyChanged("DosingDurationInS");
                }
            }
        }

        public RoutineTestDosingDurationResult? DosingDurationResult
        {
            get
            {
                // In-memory only, like DosingDurationInS, and set only through the internal
                // setter.
                return this._dosingDurationResult;
            }

            internal set
            {
                if (value != this._dosingDurationResult)
                {
                    this._dosingDurationResult = value;
                    this.OnPropertyChanged("DosingDurationResult");
                }
            }
        }

        public RoutineTestDosingResult? DosingResult
        {
            get
            {
                // In-memory only; no entity column is read or written for it.
                return this._dosingResult;
            }

            internal set
            {
                if (value != this._dosingResult)
                {
                    this._dosingResult = value;
                    this.OnPropertyChanged("DosingResult");
                }
            }
        }

        public decimal WeightDeviationPrecisionValue
        {
            get
            {
                // Pairs the deviation with the net weight precision through
                // ValueWithPrecision.Create and returns the non-nullable decimal held in its
                // Value.
                return ValueWithPrecision.Create(this.WeightDeviationValue, (int?)this.NetWeightPrecision).Value;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when TestWeightId is null. Otherwise ITestWeightService
        /// is resolved from ServiceLocator.Default on every call, and the test weight is fetched
        /// from its history by that id.
        /// </summary>
        public ITestWeight LoadTestWeightFromHistory()
        {
            if (!this.TestWeightId.HasValue)
            {
                throw new InvalidOperationException("RoutineTestStep has no test weight id");
            }

            return ((IInstanceProvider)ServiceLocator.Default).GetInstance<ITestWeightService>()
                       .GetTestWeightFromHistory(this.TestWeightId.Value);
        }
        /// <summary>
        /// Left empty, so a reset on this type changes neither the entity-backed values nor the
        /// in-memory dosing fields.
        /// </summary>
        protected internal override void Reset()
        {
            // Do nothing
        }
    }
}
