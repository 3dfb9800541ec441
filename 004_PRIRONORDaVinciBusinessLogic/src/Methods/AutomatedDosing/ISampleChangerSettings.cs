/*
 * Holds whether a sample changer is available, a settable sample count, and whether that count is
 * definable.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    public interface ISampleChangerSettings
    {
        bool IsSampleChangerAvailable { get; }

        int NumberOfSamples { get; set; }

        bool IsNumberOfSamplesDefinable { get; }
    }
}
