namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Different dosing process types.
    /// </summary>
    public enum DosingProcessType
    {
        /// <summary>
        /// Process for liquid dosing samples.
        /// </summary>
        Liquid,

        /// <summary>
        /// Process for powder dosing samples.
        /// </summary>
        Powder,
    }
}
