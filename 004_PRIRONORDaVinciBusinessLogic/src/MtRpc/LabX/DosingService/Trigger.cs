/*
 * Internal LabX dosing triggers: commands such as Dose or MoveRack, the finished events, and
 * Cancel.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    internal enum Trigger
    {
        Dose,
        BuildPumpPressure,
        MoveRack,
        GoHome,
        GoSafePos,
        DosingFinished,
        LiftMoveFinished,
        RackMoveFinished,
        Cancel
    }
}
