/*
 * Where the dosing lift goes: its last valid position or home.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public enum DosingLiftAction
    {
        MoveToLastValidPosition,
        MoveToHome
    }
}
