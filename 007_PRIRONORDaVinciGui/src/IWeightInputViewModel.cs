using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Indicates a weight input user control
    /// </summary>
    public interface IWeightInputViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the collection of available weight units
        /// </summary>
        ObservableCollection<GridSelectorItemViewModel> AvailableUnits { get; }

        /// <summary>
        /// Gets the selected weight unit
        /// </summary>
        WeightUnit WeightUnit { get; }

        /// <summary>
        /// Gets the suffix of the selected weight unit
        /// </summary>
        string WeightUnitSuffix { get; }

        /// <summary>
        /// Gets/sets the weight value as string
        /// </summary>
        /// <remarks>The weight value is either a string with the MinWeight and MaxWeight value or a string
        /// with the specific weighing result value</remarks>
        string WeightValue { get; set; }

        /// <summary>
        /// Gets/sets the weight
        /// </summary>
        Weight Weight { get; set; }

        /// <summary>
        /// Gets a value indicating if a weight is set
        /// </summary>
        bool IsWeightSet { get; }

        /// <summary>
        /// Gets/sets the selected weight unit index
        /// </summary>
        int SelectedWeightUnitIndex { get; set; }

        /// <summary>
        /// Initialize the weight input
        /// </summary>
        /// <param name="unit">The weight unit</param>
        void InitInputViewModel(WeightUnit unit);

        /// <summary>
        /// Refreshes the selected weight unit index
        /// </summary>
        void RefreshSelectedWeightUnitIndex();

        /// <summary>
        /// Sets a converter for converting between WeightUnit and string
        /// </summary>
        /// <param name="weightUnitStringConverter">the custom string converter</param>
        void SetWeightUnitStringConverter(IWeightUnitStringConverter weightUnitStringConverter);
    }

    /// <summary>
    /// Defines a converter for converting between WeightUnit and string
    /// </summary>   
    public interface IWeightUnitStringConverter
    {
        /// <summary>
        /// Converts a weight unit string to its corresponding WeightUnit.
        /// Returns WeightUnit.None if the string cannot be converted.
        /// </summary>
        /// <param name="weightUnit">The weight unit string</param>
        /// <returns>The corresponding WeightUnit</returns>
        WeightUnit ConvertToWeightUnit(string weightUnit);

        /// <summary>
        /// Converts a weight unit string to its corresponding CustomUnitDefinition
        /// </summary>
        /// <param name="weightUnit">The weight unit string</param>
        /// <returns>The corresponding CustomUnitDefinition</returns>
        CustomUnitDefinition ConvertToCustomUnitDefinition(string weightUnit);

        /// <summary>
        /// Gets the initial custom unit definition
        /// </summary>
        CustomUnitDefinition InitialCustomUnitDefinition { get; }
    }

}
