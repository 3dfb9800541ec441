/*
 * Extends the tolerance profile configuration provider with a separate, settable tolerance profile
 * configuration for liquid dosing.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

    public interface IDosingToleranceProfileConfigurationProvider : IToleranceProfileConfigurationProvider
    {
        ToleranceProfileConfiguration LiquidDosingToleranceProfileConfiguration { get; set; }
    }
}
