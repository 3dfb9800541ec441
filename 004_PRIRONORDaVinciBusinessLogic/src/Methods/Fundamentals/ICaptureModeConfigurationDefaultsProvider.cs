/*
 * Supplies the default capture delay, a separate delay for immediate mode, and the capture
 * duration, as integers.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public interface ICaptureModeConfigurationDefaultsProvider
    {
        int DefaultCaptureDelay { get; }
        
        int DefaultCaptureDelayForImmediateMode { get; }

        int DefaultCaptureDuration { get; }
    }
}
