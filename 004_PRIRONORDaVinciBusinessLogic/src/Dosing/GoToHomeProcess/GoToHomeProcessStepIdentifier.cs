namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    /// <summary>
    /// Process step identifier for go to home process.
    /// </summary>
    public enum GoToHomeProcessStepIdentifier
    {
        /// <summary>
        /// Moves dosing lift to home position.
        /// </summary>
        MoveDosingLiftToHomeStep,

        /// <summary>
        /// Decouples dosing head
        /// </summary>
        DecoupleDosingHeadStep
    }
}
