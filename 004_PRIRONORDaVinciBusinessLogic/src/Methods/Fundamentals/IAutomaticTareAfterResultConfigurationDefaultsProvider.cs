/*
 * Supplies whether automatic taring after a result is enabled by default.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public interface IAutomaticTareAfterResultConfigurationDefaultsProvider
    {
        bool DefaultIsAutomaticTareAfterResultEnabled { get; }
    }
}
