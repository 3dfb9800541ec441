namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    /// <summary>
    /// Weighing phases of PIC series balances
    /// </summary>
    public enum WeighingInState
    {
        /// <summary>
        /// Target and both Tolerances are set.
        /// </summary>
        TargetAndBothTolerancesAreSet,
        /// <summary>
        /// Target and lower tolerance are set.
        /// </summary>
        TargetAndLowerToleranceAreSet,
        /// <summary>
        /// Target and upper tolerance are set.
        /// </summary>
        TargetAndUpperToleranceAreSet,
        /// <summary>
        /// Only target is set.
        /// </summary>
        TargetIsSet,
        /// <summary>
        /// No target is set.
        /// </summary>
        NothingIsSet,
        CountingBack = TargetIsSet,
        EndlessMinus = TargetAndUpperToleranceAreSet,
        EndlessPlus = TargetAndLowerToleranceAreSet,
        None = TargetAndBothTolerancesAreSet,
        UntilNextNetWeight = NothingIsSet,
    }
}
