namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    /// <summary>
    /// Possible weight usages
    /// </summary>
    public enum ResultWeightUsage
    {
        /// <summary>
        /// Value of the net weight
        /// </summary>
        NetWeight,
        /// <summary>
        /// Value of the packaging weight
        /// </summary>
        TareWeight,
        /// <summary>
        /// Value of the gross weight
        /// </summary>
        GrossWeight,
        /// <summary>
        /// Value for Information
        /// </summary>
        InfoWeight,
        /// <summary>
        /// Value of the terminal calculation
        /// </summary>
        TerminalCalculated
    };
}
