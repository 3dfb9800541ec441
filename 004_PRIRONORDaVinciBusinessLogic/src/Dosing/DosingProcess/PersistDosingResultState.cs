namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Different states of the <see cref="PersistDosingResultStepStrategy"/>
    /// </summary>
    public enum PersistDosingResultState
    {
        /// <summary>
        /// PersistDosingResult not yet started
        /// </summary>
        NotStarted,

        /// <summary>
        /// PersistDosingResult has failed
        /// </summary>
        Failed,

        /// <summary>
        /// PersistDosingResult has succeeded
        /// </summary>
        Succeeded,
    }
}
