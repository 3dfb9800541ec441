namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents the stati of an SDD determination.
    /// </summary>
    public enum StaticDetectionResultState
    {
        /// <summary>
        /// SDD-Status OK
        /// </summary>
        Ok = 0,

        /// <summary>
        /// SDD-Status not OK
        /// </summary>
        NotOk = 1,

        /// <summary>
        /// SDD not available
        /// </summary>
        NotAvailable = 2
    };
}
