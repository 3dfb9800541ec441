/*
 * Outcome of a dosing lift move or configuration step.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public enum DosingLiftConfigurationResult
    {
        Canceled,
        NoVialDetected,
        DosingPositionNotReachable,
        PositionedDueToOverload,
        PositionedDueToBlocking,
        Positioned,
        /// <summary>
        /// The names from here on alias earlier members. For example, TimeoutOccured equals
        /// Positioned, so a switch on the value cannot tell the two apart.
        /// </summary>
        CannotMoveToOverloadPosition = PositionedDueToBlocking,
        DosingLiftOverloaded = PositionedDueToOverload,
        DosingLiftBlocked = PositionedDueToBlocking,
        DosingLiftOverload = PositionedDueToOverload,
        TimeoutOccured = Positioned,
    }
}
