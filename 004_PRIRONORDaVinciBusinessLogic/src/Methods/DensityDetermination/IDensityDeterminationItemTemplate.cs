/*
 * Holds the density determination input parameters on an item template: temperature, sinker
 * volume, auxiliary liquid kind, name and density, and pycnometer volume and weight.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Devices.Utilities;

    public interface IDensityDeterminationItemTemplate : IWeighingResultItemTemplate
    {
        decimal? Temperature { get; set; }

        ValueWithPrecision SinkerVolume { get; set; }

        AuxiliaryLiquid? AuxiliaryLiquid { get; set; }

        string AuxiliaryLiquidName { get; set; }

        decimal? AuxiliaryLiquidDensity { get; set; }
        
        ValueWithPrecision PycnometerVolume { get; set; }

        Weight PycnometerWeight { get; set; }
    }
}
