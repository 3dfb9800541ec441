/*
 * Wraps a ResultEntity row from the database as an in-memory weighing result, exposing its columns
 * as typed properties and raising change notifications when they are edited. Getters read straight
 * from Entity, and most setters first compare the new value with what the getter currently
 * returns, so nothing is written or announced when the value is unchanged. Weight properties are
 * rebuilt from the entity on every read through ResultWeight.Create, using the linked Item's
 * custom unit and the mean-value flag. Timestamps are kept in UTC in the entity and shown in local
 * time. Once disposed, the object drops its notifications and releases Item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Runtime;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.WebServiceContracts;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PhysicalValues;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Database-backed weighing result; most state lives in the inherited Entity, and the only
    /// local state is the disposed flag and the Item reference.
    /// </summary>
    internal class WeighingResult : DatabaseObject<IInternalWeighingResult, ResultEntity>, IInternalWeighingResult
    {
        #region Fiels and Properties

        /// <summary>
        /// used to check if the object has already been disposed
        /// (if <c>true</c> no events are distributed anymore)
        /// </summary>
        private bool _disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public WeighingResult()
            : base(new ResultEntity())
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="entity">The entity.</param>
        internal WeighingResult(ResultEntity entity, IWeighingResultItem weighingResultItem)
            : base(entity)
        {
            // The parameterless constructor leaves Item null, which is why the weight getters
            // below check Item for null before reading its custom unit.
            Item = ParameterHelper.ThrowIfNull(weighingResultItem, "weighingResultItem");
        }

        #endregion

        public override bool IsNew
        {
            get
            {
                // Newness comes from the entity rather than from any state held by this object.
                return Entity.IsNew;
            }
        }

        public virtual void MarkAsDeleted()
        {
            // Only the flag is set here; no property-change notification is raised by this method.
            IsDeleted = true;
        }

        #region IWeighingResult Members

        /// <summary>
        /// Gets the result id.
        /// </summary>
        /// <value>The result id.</value>
        public long? ResultId
        {
            // Read-only pass-through of the entity's nullable id; there is no setter, so this
            // object never assigns it.
            get { return Entity.EntityId; }
        }

        /// <summary>
        /// Gets or sets the item id.
        /// </summary>
        /// <value>The item id.</value>
        public long ItemId
        {
            get { return Entity.ItemId; }
            // Unlike most setters here, this writes the entity without a change check or
            // notification, so listeners are not told about ItemId changes.
            set { Entity.ItemId = value; }
        }

        /// <summary>
        /// Gets or sets the task id.
        /// </summary>
        /// <value>The task id.</value>
        public long TaskId
        {
            get { return Entity.TaskId; }
            // Same as ItemId: direct write with no change check and no notification.
            set { Entity.TaskId = value; }
        }

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>The item.</value>
        public IWeighingResultItem Item { get; private set; }

        public void SetItem(IWeighingResultItem item)
        {
            // Item has a private setter, so this is the only way to swap it after construction;
            // the comparison is by reference, so passing the same instance again raises nothing.
            if (item != Item)
            {
                Item = item;
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        public override long SortOrder
        {
            get
            {
                    return Entity.SortOrder;
            }
            set
            {
                // SortOrder marks the object changed through HasChanged instead of
                // OnPropertyChanged, so no property notification is raised for it.
                if (Entity.SortOrder != value)
                {
                    Entity.SortOrder = value;
                    HasChanged = true;
                }
            }
        }

        public DateTime CreatedAt
        {
            get
            {
                // Read-only; the stored UTC value is converted to local time on each read.
                return Entity.CreatedAt.ToLocalTime();
            }
        }

        public DateTime ResultTimestamp
        {
            get
            {
                return Entity.ResultTimestamp.ToLocalTime();
            }
            set
            {
                // The comparison is made in local time against the getter, so a value equal to the
                // current local timestamp causes no write.
                if (ResultTimestamp != value)
                {
                    // Stored as UTC; a value whose Kind is Unspecified is treated as local by
                    // ToUniversalTime, and the getter treats the stored value as UTC when
                    // converting back.
                    Entity.ResultTimestamp = value.ToUniversalTime();
                    OnPropertyChanged("ResultTimestamp");
                }
            }
        }

        public bool IsResultTimestampValid
        {
            get
            {
                // The monitor is resolved from the service locator on every read, so this property
                // needs the locator to be configured.
                var dateTimeMonitor = ServiceLocator.Default.GetInstance<IDateTimeMonitor>();
                var dateTimeErrorLimit = dateTimeMonitor.DateTimeErrorLimit;

                // The comparison is strict: a timestamp equal to the error limit counts as
                // invalid, and only later ones are valid.
                return (dateTimeErrorLimit < ResultTimestamp);
            }
        }

        /// <summary>
        /// Gets or sets the weighing step number.
        /// </summary>
        /// <value>The weighing step number.</value>
        public long WeighingStepNumber
        {
            get { return Entity.WeighingStepNumber; }
            set
            {
                if (WeighingStepNumber != value)
                {
                    Entity.WeighingStepNumber = value;
                    OnPropertyChanged("WeighingStepNumber");
                }
            }
        }

        public string Comment
        {
            get
            {
                return Entity.Comment;
            }
            set
            {
                if (Comment != value)
                {
                    // check text length
                    string errorMessage = ValidationHelper.ValidateTextLength(value, 0, 500);
                    // The length check runs only when the value differs, and a non-empty message
                    // means the text failed the 0 to 500 bounds passed above.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        // Throwing here leaves Entity.Comment untouched, so a rejected comment
                        // never reaches the entity or listeners.
                        throw new ArgumentOutOfRangeException("value", errorMessage);
                    }

                    Entity.Comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// Gets or sets in tolerance
        /// </summary>
        /// <value>TolerancetestResult</value>
        public bool? InTolerance
        {
            get
            {
                return Entity.InTolerance;
            }
            set
            {
                bool? temp = InTolerance;
                // Lifted comparison of nullables: null versus false counts as a change, so
                // clearing a false value to null is written and announced.
                if (temp != value)
                {
                    Entity.InTolerance = value;
                    OnPropertyChanged("InTolerance");
                }
            }
        }

        public ResultWeight GrossWeight
        {
            get
            {
                // With no Item (after Dispose or the parameterless constructor) the weight is
                // built without a custom unit.
                CustomUnitDefinition customUnit = Item == null ? null : Item.CustomUnit;

                // A new ResultWeight is built from the entity's gross columns on every read,
                // shaped by the mean-value flag.
                ResultWeight result =
                    ResultWeight.Create(Entity, ResultWeightUsage.GrossWeight, IsMeanValueResult, customUnit);

                return result;
            }
            set
            {
                // The current value is rebuilt through the getter so the comparison uses the same
                // form a caller would see.
                ResultWeight resultWeight = GrossWeight;
                if (resultWeight != value)
                {
                    if (value != null)
                    {
                        Entity.GrossWeight = value.Value;
                        Entity.GrossWeightPrecision = value.Precision;
                        // Gross and net weight share Entity.WeightUnit, so setting one also
                        // changes the unit reported for the other and by WeightUnit.
                        Entity.WeightUnit = (int)value.Unit;
                    }
                    else
                    {
                        // Clearing stores zero value and zero precision rather than null, and
                        // leaves the shared WeightUnit as it was.
                        Entity.GrossWeight = default(decimal);
                        Entity.GrossWeightPrecision = default(int);
                    }

                    OnPropertyChanged("GrossWeight");
                }
            }
        }

        public ResultWeight NetWeight
        {
            get
            {
                CustomUnitDefinition customUnit = Item == null ? null : Item.CustomUnit;

                // Same construction as GrossWeight, but reading the net columns.
                ResultWeight result =
                    ResultWeight.Create(Entity, ResultWeightUsage.NetWeight, IsMeanValueResult, customUnit);

                return result;
            }
            set
            {
                ResultWeight resultWeight = NetWeight;
                if (resultWeight != value)
                {
                    if (value != null)
                    {
                        Entity.NetWeight = value.Value;
                        Entity.NetWeightPrecision = value.Precision;
                        // Writes the unit shared with GrossWeight; a net weight in another unit
                        // changes the unit the gross value is read in.
                        Entity.WeightUnit = (int)value.Unit;
                    }
                    else
                    {
                        // As with gross, null becomes zero value and precision while the unit
                        // column is kept.
                        Entity.NetWeight = default(decimal);
                        Entity.NetWeightPrecision = default(int);
                    }

                    OnPropertyChanged("NetWeight");
                }
            }
        }

        public TareStatus TareStatus
        {
            get
            {
                // The checked cast throws OverflowException when the stored int is outside 0 to
                // 65535, for example -1 or 70000, instead of yielding an undefined status.
                return (TareStatus)checked((ushort)Entity.TareStatus);
            }
            set
            {
                TareStatus resultWeight = TareStatus;
                if (resultWeight != value)
                {
                    // Stored as a plain int; the setter does no range check, so only the getter's
                    // cast can reject a value.
                    Entity.TareStatus = (int)value;

                    OnPropertyChanged("TareStatus");
                }
            }
        }

        public ResultWeight TareWeight
        {
            get
            {
                // Tare is always built with the mean-value flag off and no custom unit, whatever
                // the Item says.
                ResultWeight result = ResultWeight.Create(Entity, ResultWeightUsage.TareWeight, false, null);

                return result;
            }
            set
            {

                ResultWeight resultWeight = TareWeight;
                if (resultWeight != value)
                {
                    if (value != null)
                    {
                        Entity.TareWeight = value.Value;
                        Entity.TareWeightPrecision = value.Precision;
                        // Tare has its own unit column, so it can differ from the gross and net
                        // unit.
                        Entity.TareUnit = (int)value.Unit;
                    }
                    else
                    {
                        // Null clears value and precision to zero but keeps TareUnit.
                        Entity.TareWeight = default(decimal);
                        Entity.TareWeightPrecision = default(int);
                    }

                    OnPropertyChanged("TareWeight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the info weight.
        /// </summary>
        /// <value>The info weight.</value>
        public ResultWeight InfoWeight
        {
            get
            {
                CustomUnitDefinition customUnit = Item == null ? null : Item.CustomUnit;

                // Built like gross and net, using the Item's custom unit and the mean-value flag.
                ResultWeight result =
                    ResultWeight.Create(Entity, ResultWeightUsage.InfoWeight, IsMeanValueResult, customUnit);

                return result;
            }
            set
            {

                ResultWeight resultWeight = InfoWeight;
                if (resultWeight != value)
                {
                    if (value != null)
                    {
                        Entity.InfoWeight = value.Value;
                        Entity.InfoWeightPrecision = value.Precision;
                        // Info weight also keeps its own unit column, separate from WeightUnit.
                        Entity.InfoUnit = (int)value.Unit;
                    }
                    else
                    {
                        // Unlike gross, net and tare, clearing sets all three info columns to
                        // null, including the unit.
                        Entity.InfoWeight = null;
                        Entity.InfoWeightPrecision = null;
                        Entity.InfoUnit = null;
                    }

                    OnPropertyChanged("InfoWeight");
                }
            }
        }

        public WeightUnit WeightUnit
        {
            get
            {
                // Same checked narrowing as TareStatus: a stored unit outside the ushort range
                // throws on read.
                return (WeightUnit)checked((ushort)Entity.WeightUnit);
            }
            set
            {
                WeightUnit resultWeight = WeightUnit;
                if (resultWeight != value)
                {
                    // This column is the one written by the GrossWeight and NetWeight setters too.
                    Entity.WeightUnit = (int)value;

                    OnPropertyChanged("WeightUnit");
                }
            }
        }

        /// <summary>
        /// Gets or sets the alibi id.
        /// </summary>
        /// <value>The alibi id.</value>
        public int? AlibiId
        {
            get { return Entity.AlibiId; }
            set
            {
                // Nullable comparison, so switching between null and a number is treated as a
                // change.
                if (AlibiId != value)
                {
                    Entity.AlibiId = value;
                    OnPropertyChanged("AlibiId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the legal for trade.
        /// </summary>
        /// <value>The legal for trade.</value>
        public LftMode LegalForTrade
        {
            get
            {
                int? lft = Entity.LegalForTrade;
                
                // A null column maps to null here and then to default(LftMode) below.
                LftMode? result = lft.HasValue ? (LftMode?)(LftMode)checked((ushort)lft.Value) : null;

                return result ?? default(LftMode);
            }
            set
            {
                LftMode lft = LegalForTrade;

                // Because a null column reads as the default mode, setting the default onto a null
                // column counts as unchanged and leaves the column null.
                if (lft != value)
                {
                    Entity.LegalForTrade = (int)value;
                    OnPropertyChanged("LegalForTrade");
                }
            }
        }

        public bool? InLevel
        {
            get
            {
                return Entity.InLevel;
            }
            set
            {
                bool? temp = InLevel;
                // Same nullable change rule as InTolerance: null and false are different values.
                if (temp != value)
                {
                    Entity.InLevel = value;
                    OnPropertyChanged("InLevel");
                }
            }
        }

        public StaticDetectionResultState? StaticDetectionState
        {
            get
            {
                var retVal = (int?)Entity.StaticDetectionState;
                // The stored int is cast to the enum without a range check, so an unknown number
                // comes back as an undefined enum value.
                return retVal.HasValue ? (StaticDetectionResultState?)retVal.GetValueOrDefault() : null;
            }
            set
            {
                StaticDetectionResultState? temp = StaticDetectionState;
                if (temp != value)
                {
                    // Null is kept as null in the column rather than mapped to a default state.
                    Entity.StaticDetectionState = (int?)value;
                    OnPropertyChanged("StaticDetectionState");
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public Weight ApproximateWeighingError
        {
            get
            {
                // The error is always reported in grams, built from the entity's value and
                // precision columns.
                Weight weight = Weight.Create(Entity.ApproximateWeighingError, Entity.ApproximateWeighingErrorPrecision, WeightUnit.Gram);

                return weight;
            }
            set
            {
                Weight mpe = ApproximateWeighingError;
                if (mpe != value)
                {
                    if (value != null)
                    {
                        // Values in any unit other than gram are rejected instead of converted, so
                        // a milligram value must be converted by the caller first.
                        if (value.Unit != WeightUnit.Gram)
                        {
                            // The second argument names the property rather than the setter
                            // parameter.
                            throw new ArgumentException("Expecting value in " + WeightUnit.Gram,
                                                        "ApproximateWeighingError");
                        }
                        Entity.ApproximateWeighingError = value.Value;
                        Entity.ApproximateWeighingErrorPrecision = value.Precision;
                    }
                    else
                    {
                        // Clearing sets both columns to null, so a later read builds the weight
                        // from null value and precision.
                        Entity.ApproximateWeighingError = null;
                        Entity.ApproximateWeighingErrorPrecision = null;
                    }

                    OnPropertyChanged("ApproximateWeighingError");
                }
            }
        }

        public bool? BelowMinWeigh
        {
            get
            {
                return Entity.BelowMinWeigh;
            }
            set
            {
                bool? temp = BelowMinWeigh;
                // Nullable comparison; null and false are distinct, so either transition is
                // written.
                if (temp != value)
                {
                    Entity.BelowMinWeigh = value;
                    OnPropertyChanged("BelowMinWeigh");
                }
            }
        }
        
        public bool StableWeight
        {
            get
            {
                return Entity.StableWeight;
            }
            set
            {
                bool temp = StableWeight;
                // Non-nullable flag, so only a true/false flip writes and notifies.
                if (temp != value)
                {
                    Entity.StableWeight = value;
                    OnPropertyChanged("StableWeight");
                }
            }
        }

        public bool IsMeanValueResult
        {
            get
            {
                bool? temp = Entity.IsMeanValueResult;
                // A null column reads as false.
                return temp.HasValue ? Entity.IsMeanValueResult.Value : false;
            }
            set
            {
                bool temp = IsMeanValueResult;
                // Because null reads as false, setting false onto a null column is seen as
                // unchanged and the column stays null.
                if (temp != value)
                {
                    // The weight getters pass this flag to ResultWeight.Create, so changing it
                    // changes how gross, net and info weights are built, but no notification is
                    // raised for them.
                    Entity.IsMeanValueResult = value;
                    OnPropertyChanged("IsMeanValueResult");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [GWP approved].
        /// </summary>
        /// <value><c>true</c> if [GWP approved]; otherwise, <c>false</c>.</value>
        public bool? GwpApproved
        {
            get
            {
                return Entity.GwpApproved;
            }
            set
            {
                bool? temp = GwpApproved;
                // Tri-state flag; null, true and false are each distinct values for the change
                // check.
                if (temp != value)
                {
                    Entity.GwpApproved = value;
                    OnPropertyChanged("GwpApproved");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the result is adjusted.
        /// </summary>
        /// <value><c>true</c> if adjusted; otherwise, <c>false</c>.</value>
        public bool? IsAdjusted
        {
            get
            {
                return Entity.IsAdjusted;
            }
            set
            {
                bool? temp = IsAdjusted;
                // Same tri-state change rule as the other nullable flags.
                if (temp != value)
                {
                    Entity.IsAdjusted = value;
                    OnPropertyChanged("IsAdjusted");
                }
            }
        }

        /// <summary>
        /// Gets / sets a value indicating whether all sub-ADTs have been passed (this might be null, if there are no sub-ADTs).
        /// </summary>
        /// <value><c>true</c> if sub-ADTs were passed; otherwise, <c>false</c>.</value>
        public bool? AreAllTestsPassed
        {
            get
            {
                return Entity.AreAllTestsPassed;
            }
            set
            {
                bool? temp = AreAllTestsPassed;
                // Null stays a valid stored value, distinct from false, for results with no
                // sub-tests.
                if (temp != value)
                {
                    Entity.AreAllTestsPassed = value;
                    OnPropertyChanged("AreAllTestsPassed");
                }
            }
        }


        #endregion

        #region IResult Members

        /// <summary>
        /// Empty override: resetting leaves every entity column and Item as they are.
        /// </summary>
        protected internal override void Reset()
        {
        }

        #endregion

        #region IDatabaseObject Members

        public override bool IsAuditTrailEnabled
        {
            get
            {
                // Audit trail is switched off for every instance, regardless of entity state.
                return false;
            }
        }

        #endregion

        protected override void OnPropertyChanged(string propertyName, bool setChanged)
        {
            // Once disposed, notifications routed through this override are dropped, though
            // setters still write to the entity.
            if (_disposed)
            {
                return;
            }
            base.OnPropertyChanged(propertyName, setChanged);
        }

        #region IDisposable Members

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        public void Dispose()
        {
            // Standard dispose pattern: the managed cleanup runs once, then finalization is
            // suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing, because _disposed is already set.
            if (disposing && !_disposed)
            {
                _disposed = true;
                // Only Item is released; Entity stays, so properties remain readable and weights
                // are then built without a custom unit.
                Item = null;
            }
        }

        #endregion
    }
}
