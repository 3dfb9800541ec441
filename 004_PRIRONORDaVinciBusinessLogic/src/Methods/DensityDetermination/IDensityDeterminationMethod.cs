/*
 * Configures a density determination method: determination type, display unit, decimal places of
 * the density value and air density compensation. Tolerance, protocol, capture mode and task
 * statistics settings come from the inherited provider interfaces.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;

    public interface IDensityDeterminationMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ICaptureModeConfigurationProvider, ITaskStatisticsConfigurationProvider
    {
        DensityDeterminationType DeterminationType { get; set; }

        DensityUnit DensityUnit { get; set; }

        int DensityValueDecimalPlaces { get; set; }

        bool AirDensityCompensation { get; set; }
    }
}
