using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents no adjustment configuration.</summary>
    [MultilineDescription("Represents no adjustment configuration.")]
    public class NoAdjustmentConfiguration : BaseAdjustmentConfiguration
    {
    }
}
