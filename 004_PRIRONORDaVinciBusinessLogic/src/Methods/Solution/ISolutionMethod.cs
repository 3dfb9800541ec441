using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Interface of Solution Method.
    /// </summary>
    public interface ISolutionMethod : IWeighingMethod, IDosingToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider, IAntistaticConfigurationProvider, IAntistaticConfigurationDefaultsProvider, IAutomaticTaskCompletionConfigurationProvider, IDosingPositionConfigurationProvider, IDosingPositionConfigurationDefaultsProvider, ISampleChangerSettings, IRfidTagFieldConfigurationProvider, IProductExpiryConfigurationProvider
    {
        /// <summary>
        /// Specifies whether the solute sample weight source can be  configured.
        /// </summary>
        bool IsSoluteWeightSourceDefinable { get; }

        /// <summary>
        /// Gets or sets the solute weight source.
        /// </summary>
        SoluteWeightSource SoluteWeightSource { get; set; }

        /// <summary>
        /// Gets or sets the type of the solution.
        /// </summary>
        /// <value>
        /// The type of the solution.
        /// </value>
        SolutionType SolutionType { get; set; }

        /// <summary>
        /// Gets or sets the concentrations unit.
        /// </summary>
        DosingConcentrationUnit ConcentrationUnit { get; set; }

        /// <summary>
        /// Gets or sets the volumetric concentration unit.
        /// </summary>
        DosingVolumetricConcentrationUnit VolumetricConcentrationUnit { get; set; }

        /// <summary>
        /// Gets the target weight solution configuration unit.
        /// Note that this is a configuration value, in which the solution workflow doesn't proceed.
        /// </summary>
        string TargetWeightSolutionUnit { get; }

        /// <summary>
        /// Gets or sets the type of the unit.
        /// </summary>
        /// <value>
        /// The type of the unit.
        /// </value>
        ConcentrationUnitType TargetConcentrationUnitType { get; set; }

        /// <summary>
        /// Gets or sets the stock solution concentration.
        /// </summary>
        ValueWithPrecision StockSolutionConcentration { get; set; }

        /// <summary>
        /// Gets or sets the stock solution concentration unit.
        /// </summary>
        string StockSolutionConcentrationUnit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the density from the dosing head.
        /// </summary>
        /// <value>
        ///   <c>true</c> if using the density from dosing head; otherwise, <c>false</c>.
        /// </value>
        bool UseDensityFromDosingHead { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to check for spillover.
        /// </summary>
        /// <value>
        /// <c>true</c> if check for spillover; otherwise, <c>false</c>.
        /// </value>
        bool CheckSpillover { get; set; }

        #region Definability

        /// <summary>
        /// Specifies whether the solution target concentration can be set.
        /// </summary>
        bool IsTargetConcentrationDefinable { get; }

        /// <summary>
        /// Specifies whether the solution dilution factor can be set.
        /// </summary>
        bool IsDilutionFactorDefinable { get; }

        /// <summary>
        /// Specifies whether the solution purity is mandatory.
        /// </summary>
        bool IsPurityMandatory { get; }

        /// <summary>
        /// Specifies whether the molar mass of the solution can be set.
        /// </summary>
        bool IsMolarMassDefinable { get; }

        /// <summary>
        /// Specifies whether the density of the solution can be set.
        /// </summary>
        bool IsDensityOfSolutionDefinable { get; }

        /// <summary>
        /// Specifies whether the volumetric concentration unit is molar.
        /// </summary>
        bool IsVolumetricConcentrationUnitMolar { get; }

        #endregion
    }
}
