namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    /// <summary>
    /// The tolerance band that one line of the tolerance state statistics counts, from the top band down.
    /// </summary>
    public enum ToleranceStateStatisticsLevel
    {
        AboveSecondUpperTolerance,
        BetweenUpperAndSecondUpperTolerance,
        AboveUpperTolerance,
        BelowUpperTolerance,
        InTolerance,
        AboveLowerTolerance,
        BelowLowerTolerance,
        BetweenLowerAndSecondLowerTolerance,
        BelowSecondLowerTolerance,
        InToleranceAboveLowerTolerance,
        InToleranceBelowUpperTolerance,
    }
}
