namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Provides access to additional information about the dosing process.
    /// </summary>
    public class DosingProcessInfo
    {
        /// <summary>
        /// Null means no valid position is known; check for a value before using it.
        /// </summary>
        public decimal? LastValidPosition { get; set; }
        public bool IsLiftBlocked { get; set; }
        public bool IsHeadCouplingFailed { get; set; }
    }
}
