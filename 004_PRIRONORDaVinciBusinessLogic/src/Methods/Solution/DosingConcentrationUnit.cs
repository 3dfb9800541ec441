namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Defines the enumeration "DosingConcentrationUnit".
    /// </summary>
    public enum DosingConcentrationUnit
    {
        /// <summary>
        /// Microgram of solute per gram of solution.
        /// </summary>
        MicrogramPerGram,
        /// <summary>
        /// Milligram of solute per gram.
        /// </summary>
        MilligramPerGram,
        /// <summary>
        /// Gram of solute per gram.
        /// </summary>
        GramPerGram,
        /// <summary>
        /// Parts per million by weight.
        /// </summary>
        PartsPerMillion
    }
}
