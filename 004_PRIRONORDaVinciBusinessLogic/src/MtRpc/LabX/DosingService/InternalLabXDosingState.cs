/*
 * Internal LabX dosing states: idle, dosing, lift moving, rack moving.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    internal enum InternalLabXDosingState
    {
        Idle = 0,
        Dosing = 1,
        DosingLiftMoving = 2,
        RackMoving = 3,
    }

}
