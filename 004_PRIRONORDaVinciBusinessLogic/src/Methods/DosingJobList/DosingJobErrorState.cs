/*
 * Lists dosing job error states: homing, dosing, adjustment, door, dosing head or vial validation,
 * cancellation, and refused interaction.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    public enum DosingJobErrorState
    {
        GoToHomeError,
        DosingError,
        AdjustmentFailed,
        DoorOpeningError,
        DoorClosingError,
        DosingHeadInvalid,
        PlacedVialInvalid,
        AdjustmentPending,
        SubProcessCancelled,
        AbortedDueToRefusedInteraction,
    }
}
