/*
 * Supplies the default automatic result trigger and the default threshold weight that goes with
 * it.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.Devices.Utilities;
    
    public interface IAutomaticResultTriggerConfigurationDefaultsProvider
    {
        AutomaticResultTrigger DefaultAutomaticResultTrigger { get; }

        Weight DefaultAutomaticResultThreshold { get; }
    }
}
