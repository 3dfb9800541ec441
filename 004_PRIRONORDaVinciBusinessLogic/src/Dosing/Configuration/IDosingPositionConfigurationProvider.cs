/*
 * Adds to the defaults a current dosing position configuration that can be read and set, and a
 * flag for whether it is configurable.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration
{
	public interface IDosingPositionConfigurationProvider : IDosingPositionConfigurationDefaultsProvider
	{
        DosingPositionConfiguration DosingPositionConfiguration { get; set; }
        bool IsDosingPositionConfigurable { get; }
	}
}
