using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// The not observable physical unit for the quiet liquid capturing.
    /// </summary>
    public enum LiquidUnit
    {
        /// <summary>
        /// No liquid unit; the sample is handled by weight.
        /// </summary>
        None,

        /// <summary>
        /// Volume in milliliters, converted from weight using the liquid density.
        /// </summary>
        Milliliter,

        /// <summary>
        /// Volume in liters; 1 L equals 1000 mL.
        /// </summary>
        Liter,

        /// <summary>
        /// Volume in fluid ounces.
        /// </summary>
        Fluidounce
    }

    /// <summary>
    /// Interface of Sqc Method.
    /// </summary>
    public interface ISqcWeighingMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, IAutomaticZeroTareConfigurationProvider, IAutomaticZeroTareConfigurationDefaultsProvider, IAutomaticTareAfterResultConfigurationProvider, IAutomaticTareAfterResultConfigurationDefaultsProvider, IAutomaticResultTriggerConfigurationProvider, IAutomaticResultTriggerConfigurationDefaultsProvider, IAntistaticConfigurationProvider, IAntistaticConfigurationDefaultsProvider, IAutomaticFeederConfigurationProvider, IAutomaticFeederConfigurationDefaultsProvider, ITaskStatisticsConfigurationProvider, IBatchStatisticsConfigurationProvider, ISampleSeriesConfigurationProvider, ISampleSeriesConfigurationDefaultsProvider
    {
        #region public properties and indexer

        /// <summary>
        /// Gets a value indicating whether this method configuration suports liquid sample.
        /// </summary>
        bool IsLiquidSampleEnabled { get; set; }

        /// <summary>
        /// Resets the Sqc method tolerance profile units to default with method tolerance unit conversion handling.
        /// </summary>
        void ResetToleranceUnits();
        
        /// <summary>
        /// Gets the available packaging tare units. This collection of <see cref="WeightUnit"/> is a <i>subset</i> of the one in <see cref="AvailableWeightUnits"/>.
        /// </summary>
        IEnumerable<WeightUnit> AvailablePackagingTareUnits { get; }

        /// <summary>
        /// Gets the available liquid tolerance units. 
        /// </summary>
        IEnumerable<LiquidUnit> AvailableLiquidToleranceUnits { get; }

        /// <summary>
        /// Gets the available liquid display units.
        /// </summary>        
        IEnumerable<LiquidUnit> AvailableLiquidDisplayUnits { get; }

        /// <summary>
        /// Gets the available custom liquid tolerance units. 
        /// </summary>
        IEnumerable<CustomUnitDefinition> AvailableCustomLiquidToleranceUnits { get; }

        /// <summary>
        /// Gets the available custom liquid display units. 
        /// </summary>
        IEnumerable<CustomUnitDefinition> AvailableCustomLiquidDisplayUnits { get; }

        #endregion
    }
}
