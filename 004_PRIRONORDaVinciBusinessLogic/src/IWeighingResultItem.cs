using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents a interface of weighing result item.
    /// </summary>
    /// <remarks>
    /// Weighing result item stores the weighing result.
    /// </remarks>
    public interface IWeighingResultItem : IWeighingItem, PRIRONOR.DaVinci.BusinessLogic.Weighing.IWeighingInConfiguration, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the default result identifier of the weighing result item.
        /// </summary>
        string ResultIdDefault { get; }

        /// <summary>
        /// Gets or sets the first result identifier value;
        /// </summary>
        string ResultIdValue1 { get; set; }

        /// <summary>
        /// Gets or sets the second result identifier value;
        /// </summary>
        string ResultIdValue2 { get; set; }

        /// <summary>
        /// Gets or sets the third result identifier value;
        /// </summary>
        string ResultIdValue3 { get; set; }

        /// <summary>
        /// Sets the identifier values.
        /// </summary>
        /// <param name="resultIdValue1">The first identifier value.</param>
        /// <param name="resultIdValue2">The second identifier value.</param>
        /// <param name="resultIdValue3">The third identifier value.</param>
        void SetResultIdValues(string resultIdValue1, string resultIdValue2, string resultIdValue3);

        /// <summary>
        /// Gets or sets the target weight of the weighing result item.
        /// </summary>
        /// <remarks>
        /// Activates or deactivates the level monitoring.
        ///  This parameter is only relevant when balances with level monitoring functionality are used.
        /// </remarks>
        Weight TargetWeight { get; set; }

        /// <summary>
        /// Gets or sets the lower tolerance of the weighing result item.
        /// </summary>
        Weight LowerTolerance { get; set; }

        /// <summary>
        /// Gets or sets the upper tolerance of the weighing result item.
        /// </summary>
        Weight UpperTolerance { get; set; }

        /// <summary>
        /// Gets the current custom unit api definition from DDK driver.
        /// </summary>
        CustomUnitDefinition CustomUnit { get; }

        /// <summary>
        /// Gets the weighing result.
        /// </summary>
        IWeighingResult Result { get; }
        
        /// <summary>
        /// Gets a value indicating whether this instance has result.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has result; otherwise, <c>false</c>.
        /// </value>
        bool HasResult { get; }
        
        /// <summary>
        /// Gets a value indicating whether the result is in tolerance; value is <b>null</b>, if result is not available or mode is not active.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InTolerance")]
        System.Nullable<bool> InTolerance { get; }

        /// <summary>
        /// Gets if weighing result is in level; value is <b>null</b>, if result is not available or mode is not active.
        /// </summary>
        System.Nullable<bool> InLevel { get; }

        /// <summary>
        /// Gets a value indicating whether the weighed weight has been below the min weigh; value is <b>null</b>, if result is not available or the feature is not supported.
        /// </summary>
        System.Nullable<bool> BelowMinWeigh { get; }

        /// <summary>
        /// Gets a value indicating approved weighing values of the item by Gravimetric Process Control; 
        /// </summary>
        System.Nullable<bool> GwpApproved { get; }

        /// <summary>
        /// Gets quick result with tolerance weighing evaluation;
        /// </summary>
        QuickState QuickState { get; }

        /// <summary>
        /// Gets a value indicating if the weighing result item, the result or any of its sub objects have been changed since the object has been loaded or persisted.
        /// </summary>
        bool HasRecursiveChanged { get; }

        /// <summary>
        /// Gets a value indicating whether the target weight can be set for this result item depending on the adjustment state.
        /// </summary>
        bool CanTargetWeightBeSet { get; }

        /// <summary>
        /// Gets a value indicating whether the target tolerances can be set for this result item depending on the adjustment state.
        /// </summary>
        bool CanTargetTolerancesBeSet { get; }
        
        /// <summary>
        /// Gets a value indicating whether this result item supports a item specific quick state.
        /// </summary>
        bool SupportsItemSpecificQuickState { get; }
    }
}
