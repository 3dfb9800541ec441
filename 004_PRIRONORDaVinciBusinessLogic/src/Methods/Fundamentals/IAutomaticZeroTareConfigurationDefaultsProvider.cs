/*
 * Supplies default weights for the automatic tare threshold, the automatic zero threshold and the
 * pre-tare value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.Devices.Utilities;

    public interface IAutomaticZeroTareConfigurationDefaultsProvider
    {
        Weight DefaultAutomaticTareThreshold { get; }
        
        Weight DefaultAutomaticZeroThreshold { get; }
        
        Weight DefaultPreTareWeight { get; }
    }
}
