/*
 * Adds the current automatic zero and tare configuration, and whether it can be configured, to the
 * default values.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public interface IAutomaticZeroTareConfigurationProvider : IAutomaticZeroTareConfigurationDefaultsProvider
    {
        bool IsAutomaticZeroTareConfigurable { get; }

        AutomaticZeroTareConfiguration AutomaticZeroTareConfiguration { get; set; }
    }
}
