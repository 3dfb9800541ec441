/*
 * Adds the current trigger configuration and the triggers the provider supports to the default
 * trigger values.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Configuration of providing automatic result trigger settings.
    /// </summary> 
    public interface IAutomaticResultTriggerConfigurationProvider : IAutomaticResultTriggerConfigurationDefaultsProvider
    {
        /// <summary>
        /// WeightTriggerWithoutSampleTare and WithoutSampleTareExceedThreshold share one value, so
        /// a sequence holding both names holds the same trigger twice.
        /// </summary>
        IEnumerable<AutomaticResultTrigger> SupportedAutomaticResultTriggers { get; }

        AutomaticResultTriggerConfiguration AutomaticResultTriggerConfiguration { get; set; }
    }
}
