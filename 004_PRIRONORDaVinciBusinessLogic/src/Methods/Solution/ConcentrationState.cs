namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Defines the concentration state with not ok and ok.
    /// </summary>
    public enum ConcentrationState
    {
        /// <summary>
        /// The concentration is outside the accepted tolerance.
        /// </summary>
        NotOk,
        /// <summary>
        /// The concentration is within the accepted tolerance.
        /// </summary>
        Ok
    }
}
