using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// Represents a Piece Counting item template.
    /// </summary>
    internal class PieceCountingItemTemplate : WeighingResultItemTemplate, IPieceCountingItemTemplate
    {
        #region Constants
        /// <summary>
        /// Piece counting always shows counts in the custom unit; DisplayUnit and TargetWeight are
        /// tied to it.
        /// </summary>
        private const WeightUnit FixedDisplayUnit = WeightUnit.Custom1;
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Initializes a clone of a weighing item template.
        /// </summary>
        /// <param name="original">The source item template</param>
        private PieceCountingItemTemplate(PieceCountingItemTemplate original, IWeighingMethod method, bool newTemplateGroup)
            : base(original.LoadcellSettings, (ItemTemplateEntity)original.Entity.Clone(), method)
        {
            // With a new template group the clone keeps whatever group the base constructor gives
            // it and is not joined to the original's group.
            if (!newTemplateGroup)
            {
                ItemTemplateGroup = original.ItemTemplateGroup;
            }
            // A clone of a deleted template stays deleted.
            IsDeleted = original.IsDeleted;
        }

        /// <summary>
        /// Initializes a new instance of a weighing item template.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings to use as default values</param>
        /// <param name="method">The method the item belongs to</param>
        public PieceCountingItemTemplate(ILoadcellSettings loadcellSettings, IWeighingMethod method) :
            base(loadcellSettings, CreateAndInitializeDefaultEntityForResults(loadcellSettings), method)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PieceCountingItemTemplate"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="method">The method.</param>
        public PieceCountingItemTemplate(ILoadcellSettings loadcellSettings, ItemTemplateEntity entity, IWeighingMethod method)
            : base(loadcellSettings, entity, method)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clones this weighing item template.
        /// </summary>
        /// <returns>Clone of this weighing item template.</returns>
        public override IInternalWeighingItemTemplate Clone(IWeighingMethod method, bool newTemplateGroup)
        {
            PieceCountingItemTemplate clone = new PieceCountingItemTemplate(this, method, newTemplateGroup);
            return clone;
        }

        /// <summary>
        /// Checks if the specified active units are valid.
        /// </summary>
        /// <param name="activeUnits">The active units.</param>
        /// <returns>A value indicator whether the specified active units are valid.</returns>
        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            // Any set of active units is accepted, including an empty one, because the display
            // unit is fixed.
            return true;
        }

        /// <summary>
        /// Updates the invalid units. Removes all units that are not valid and
        /// adds units that are missing.
        /// </summary>
        /// <param name="activeUnits">The active units.</param>
        public override void UpdateInvalidUnits(IEnumerable<WeightUnit> activeUnits)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the unit in which the results are displayed.
        /// </summary>
        public override WeightUnit DisplayUnit
        {
            get
            {
                return FixedDisplayUnit;
            }
            set
            {
                // Assigning the fixed unit is a no-op, so callers setting the same value do not
                // throw. Any other unit does.
                if (DisplayUnit == value)
                {
                    return;
                }

                throw new InvalidOperationException("Change of 'DisplayUnit' is not allowed.");
            }
        }

        /// <summary>
        /// Gets the target weight.
        /// If the target weight is not specified, null is returned.
        /// </summary>
        public override Weight TargetWeight
        {
            get
            {
                return base.TargetWeight;
            }
            set
            {
                // Null clears the target. A target in any real weight unit is rejected rather than
                // converted.
                if (value == null || value.Unit == FixedDisplayUnit) // this type of task only accepts values in the fixed display unit
                {
                    base.TargetWeight = value;
                }
                else //unaccepted unit.
                {
                    throw new InvalidOperationException("Change of 'TargetUnit' is not allowed.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the average weight of a single piece.
        /// </summary>
        /// <exception cref="InvalidOperationException">The current task is locked.</exception>
        public Weight AverageWeightForOnePiece
        {
            get
            {
                // Unset default is 100 times the balance resolution; for example, a resolution of
                // 0.01 g gives 1 g.
                decimal decimalValue = Entity.Decimal1 ?? LoadcellSettings.BalanceResolution * 100;
                int? int2 = Entity.Int2;
                Weight average = int2.HasValue ? Weight.Create(decimalValue, int2.Value, WeightUnit.Gram) : Weight.Create(decimalValue, WeightUnit.Gram);
                return average;
            }
            set
            {
                decimal? decimal1 = Entity.Decimal1;
                int? int2 = Entity.Int2;
                // Compared against the stored fields, not against the getter's computed default.
                Weight oldValue = int2.HasValue
                    ? Weight.Create(decimal1, int2.Value, WeightUnit.Gram) // set in Gram
                    : Weight.Create(decimal1, WeightUnit.Gram); // set in Gram
                // An equal value returns before the write-access check, so reassigning it never
                // throws.
                if (oldValue == value)
                {
                    return;   // no change
                }

                CheckWriteAccess();

                // Only grams are accepted; no conversion is done.
                if (value.Unit != WeightUnit.Gram)
                {
                    throw new InvalidOperationException("Unit of AverageWeightForOnePiece must be gram.");
                }

                string error = MethodsValidation.ValidateAverageWeightForOnePiece(value.Value);
                if (!String.IsNullOrEmpty(error))
                {
                    throw new ArgumentOutOfRangeException("value", error);
                }

                // Read through the getter before the entity is overwritten, so the change record
                // gets the effective old value, including the computed default.
                Weight oldAverageWeightForOnePiece = AverageWeightForOnePiece;

                Entity.Decimal1 = value.Value;
                Entity.Int2 = value.Precision;
                RegisterChange("AverageWeightForOnePiece", oldAverageWeightForOnePiece, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of pieces of reference.
        /// </summary>
        public int ReferenceNumberOfPieces
        {
            get
            {
                // Default of 1 piece when nothing is stored.
                int referenceNumberOfPieces = Entity.Int1 ?? 1;
                return referenceNumberOfPieces;
            }
            set
            {
                int? oldValue = Entity.Int1;
                // A null stored value differs from every int, so the first explicit assignment is
                // recorded even when it equals the default of 1.
                if (oldValue != value)
                {
                    CheckWriteAccess();

                    // Whole numbers from 1 to 10000 only.
                    string error = ValidationHelper.ValidateRangeAbsoluteAndPrecision(value, 1, 10000, 0);
                    if (error != null)
                    {
                        throw new ArgumentOutOfRangeException("value", error);
                    }

                    // Read before overwriting, so the change record shows 1 as the old value when
                    // nothing was stored.
                    int oldNumberOfPieces = ReferenceNumberOfPieces;
                    Entity.Int1 = value;

                    RegisterChange("ReferenceNumberOfPieces", oldNumberOfPieces, value);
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
                // Created anew on every get, so it always follows the current
                // AverageWeightForOnePiece, stored or defaulted.
                CustomUnitDefinition customUnit = CustomUnitHelper.CreatePieceCountingCustomUnitDefinition(((ValueWithPrecision)AverageWeightForOnePiece).Value);
                return customUnit;
            }
        }
        #endregion
    }
}
