/*
 * Describes a density determination result item. It holds the same settable input parameters as
 * the density determination item template: temperature, sinker and pycnometer volumes, auxiliary
 * liquid kind, name and density, and pycnometer weight. It also exposes read-only results such as
 * density, density unit, solid volume, and the weights in air, in liquid, displaced by the sinker
 * and of the pycnometer content.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;

    public interface IDensityDeterminationItem : IWeighingResultItemWithSecondStep
    {
        bool IsSecondWeighingStepRequired { get; }

        decimal? Temperature { get; set; }

        ValueWithPrecision SinkerVolume { get; set; }

        AuxiliaryLiquid? AuxiliaryLiquid { get; set; }

        string AuxiliaryLiquidName { get; set; }

        decimal? AuxiliaryLiquidDensity { get; set; }
        
        ValueWithPrecision PycnometerVolume { get; set; }

        Weight PycnometerWeight { get; set; }

        /// <summary>
        /// Density and the members after it have no setter in this interface, so callers can only
        /// read them.
        /// </summary>
        decimal? Density { get; }

        DensityUnit DensityUnit { get; }

        decimal? SolidVolume { get; }

        ResultWeight SolidInAirWeight { get; }

        ResultWeight SolidInLiquidWeight { get; }

        ResultWeight LiquidDisplacedBySinkerWeight { get; }

        Weight PycnometerContentWeight { get; }

        /// <summary>
        /// Returns a bool for the density check; what counts as valid is decided by the
        /// implementation.
        /// </summary>
        bool ValidateDensity();
    }
}
