using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents a interface of weighing result item template.
    /// </summary>
    public interface IWeighingResultItemTemplate : IWeighingItemTemplate, System.ICloneable, PRIRONOR.DaVinci.BusinessLogic.Weighing.IWeighingInConfiguration, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the default result identifier.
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
        /// Gets or sets the target weight.
        /// </summary>
        /// <remarks>
        /// Activates or deactivates the level monitoring.
        ///  This parameter is only relevant when balances with level monitoring functionality are used.
        /// </remarks>
        Weight TargetWeight { get; set; }

        /// <summary>
        /// Gets or sets the lower tolerance.
        /// </summary>
        Weight LowerTolerance { get; set; }

        /// <summary>
        /// Gets or sets the upper tolerance.
        /// </summary>
        Weight UpperTolerance { get; set; }

        /// <summary>
        /// Gets the current custom unit api definition from DDK driver.
        /// </summary>
        CustomUnitDefinition CustomUnit { get; }
    }
}
