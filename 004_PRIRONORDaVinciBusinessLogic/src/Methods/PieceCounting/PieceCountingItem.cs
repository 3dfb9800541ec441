using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// Represents piece counting item in the task.
    /// </summary>
    internal class PieceCountingItem : WeighingResultItem, IPieceCountingItem
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PieceCountingItem"/> class.
        /// </summary>
        /// <param name="task">The task which the item belongs to.</param>
        /// <param name="itemTemplate">The item template.</param>
        /// <param name="weighingItemComponentFactory">The weighing item component factory.</param>
        public PieceCountingItem(IPieceCountingTask task, IPieceCountingItemTemplate itemTemplate, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(WeighingItem.CreateAndInitDefaultEntity(), task, itemTemplate, weighingItemComponentFactory, weighingMethodService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PieceCountingItem"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="task">The task which the item belongs to.</param>
        /// <param name="weighingItemComponentFactory">The weighing item component factory.</param>
        public PieceCountingItem(ItemEntity entity, IWeighingTask task, IWeighingItemComponentFactory weighingItemComponentFactory, IWeighingMethodService weighingMethodService)
            : base(entity, task, weighingItemComponentFactory, weighingMethodService)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks if the specified active units are valid.
        /// </summary>
        /// <param name="activeUnits">The active units.</param>
        /// <returns>A value indicator whether the specified active units are valid.</returns>
        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            // Fixed unit need to be added.
            List<WeightUnit> finalActiveUnits = activeUnits.ToList();
            // Custom is the fixed display unit of piece counting, so it is added before the base
            // check whatever the caller passed. It is not added twice if already present.
            if (!finalActiveUnits.Contains(WeightUnit.Custom1))
            {
                finalActiveUnits.Add(WeightUnit.Custom1);
            }

            // Perform normal validation
            return base.ValidateActiveUnits(finalActiveUnits);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the average weight of a single piece.
        /// </summary>
        /// <exception cref="InvalidOperationException">The current task is locked.</exception>
        public Weight AverageWeightForOnePiece
        {
            get
            {
                // Decimal1 holds this item's own average piece weight in grams and Int2 its
                // precision. Null means the item has no own value yet.
                decimal? decimal1 = Entity.Decimal1;
                if (decimal1.HasValue)
                {
                    int? int2 = Entity.Int2;
                    // Without a stored precision the weight is created without an explicit one.
                    return int2.HasValue
                        ? Weight.Create(decimal1, int2.Value, WeightUnit.Gram) // set in Gram
                        : Weight.Create(decimal1, WeightUnit.Gram); // set in Gram
                }
                // No item-level value: the template's average is used, which itself defaults to
                // 100 times the balance resolution.
                return ((IPieceCountingItemTemplate)ItemTemplate).AverageWeightForOnePiece;
            }
            set
            {
                decimal? decimal1 = Entity.Decimal1;
                int? int2 = Entity.Int2;

                // The old value is built from the stored fields only, not from the getter, so the
                // template fallback takes no part in the comparison.
                Weight oldValue = int2.HasValue
                    ? Weight.Create(decimal1, int2.Value, WeightUnit.Gram) // set in Gram
                    : Weight.Create(decimal1, WeightUnit.Gram); // set in Gram
                // An equal value returns before the lock check, so reassigning the current value
                // never throws even when changing is not allowed.
                if (oldValue == value)
                {
                    return;   // no change
                }

                ThrowIfChangingIsNotAllowed();

                // Only grams are accepted; no conversion from other units is done.
                if (value.Unit != WeightUnit.Gram)
                {
                    throw new InvalidOperationException("Unit of AverageWeightForOnePiece must be gram.");
                }

                string error = MethodsValidation.ValidateAverageWeightForOnePiece(value.Value);
                if (!String.IsNullOrEmpty(error))
                {
                    throw new ArgumentOutOfRangeException("value", error);
                }

                // Value and precision are stored in separate fields and must be written together.
                Entity.Decimal1 = value.Value;
                Entity.Int2 = value.Precision;

                // The item raises PropertyChanged, while the template registers the change
                // instead.
                OnPropertyChanged("AverageWeightForOnePiece");
            }
        }

        /// <summary>
        /// Gets or sets the number of pieces of reference.
        /// </summary>
        public int ReferenceNumberOfPieces
        {
            get
            {
                int? int1 = Entity.Int1;
                if (int1.HasValue)
                {
                    return int1.Value;
                }

                // No item-level count: the template's count is used, which defaults to 1.
                return ((IPieceCountingItemTemplate)ItemTemplate).ReferenceNumberOfPieces;
            }
            set
            {
                int? oldValue = Entity.Int1;
                // A null stored value differs from every int, so the first assignment is always
                // validated and stored, even when it equals the template's count.
                if (oldValue != value)
                {
                    ThrowIfChangingIsNotAllowed();

                    // Whole numbers from 1 to 10000 only; for example 0 or 10001 is rejected.
                    string error = ValidationHelper.ValidateRangeAbsoluteAndPrecision(value, 1, 10000, 0);
                    if (!String.IsNullOrEmpty(error))
                    {
                        throw new ArgumentOutOfRangeException("value", error);
                    }

                    Entity.Int1 = value;

                    OnPropertyChanged("ReferenceNumberOfPieces");
                }
            }
        }

        /// <summary>
        /// Creates and returns a new instance of <see cref="CustomUnitDefinition"/> class based on the current weighing task.
        /// Null is returned if no custom mode should be used.
        /// </summary>
        public override CustomUnitDefinition CustomUnit
        {
            get
            {
                // Built anew on every get from the current average piece weight in grams, which
                // may be the template's value.
                CustomUnitDefinition customUnit = CustomUnitHelper.CreatePieceCountingCustomUnitDefinition(((ValueWithPrecision)AverageWeightForOnePiece).Value);
                return customUnit;
            }
        }
        #endregion

        #region Weighing task interface implementation for configuration

        Weight IWeighingInConfiguration.TargetWeight
        {
            get
            {
                // Read under ServiceLock, returning null once the item is disposed instead of
                // reading its state.
                Weight targetWeight = ServiceLock.Instance.DoSafe<Weight>(() =>
                {
                    if (IsDisposed)
                    {
                        return null;
                    }
                    return TargetWeight;
                });
                return targetWeight;
            }
        }

        CustomUnitDefinition IWeighingInConfiguration.CustomUnit
        {
            get
            {
                // Same pattern as TargetWeight: locked read, and null after disposal.
                CustomUnitDefinition customUnit = ServiceLock.Instance.DoSafe<CustomUnitDefinition>(() =>
                {
                    if (IsDisposed)
                    {
                        return null;
                    }
                    return CustomUnit;
                });
                return customUnit;
            }
        }
        #endregion
    }
}
