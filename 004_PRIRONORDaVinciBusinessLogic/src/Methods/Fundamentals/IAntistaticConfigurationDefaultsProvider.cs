/*
 * Supplies default antistatic settings: whether static detection shows an approximate weighing
 * error, and an optional detection threshold.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public interface IAntistaticConfigurationDefaultsProvider
    {
        bool DefaultStaticDetectDisplayApproximateWeighingError { get; }

        decimal? DefaultStaticDetectDetectionThreshold { get; }
    }
}
