/*
 * Display states of the right fly-in, from hidden through low, high and intermediate detail.
 */
namespace PRIRONOR.DaVinci.Gui
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming",
        "CA1702:CompoundWordsShouldBeCasedCorrectly",
        MessageId = "InState")]
    public enum RightFlyInState
    {
        Hidden,
        LowDetail,
        HighDetail,
        Intermediate,
    }
}
