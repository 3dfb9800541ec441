/*
 * Adds the supported capture modes, whether a mean value result is produced, and the current
 * capture mode configuration to the defaults.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System.Collections.Generic;
    
    public interface ICaptureModeConfigurationProvider : ICaptureModeConfigurationDefaultsProvider
    {
        IEnumerable<WeighingCaptureMode> SupportedCaptureModes { get; }
        
        bool WithMeanValueResult { get; }

        CaptureModeConfiguration CaptureModeConfiguration { get; set; }
    }
}
