namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a standard step identifier enum for single step processes.
    /// </summary>
    public enum SingleStepProcessIdentifier
    {
        /// <summary>
        /// The single step.
        /// </summary>
        SingleStep
    }
}
