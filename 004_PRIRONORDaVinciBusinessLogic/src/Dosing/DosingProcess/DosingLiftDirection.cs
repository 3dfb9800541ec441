/*
 * Direction of dosing lift travel, up or down.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public enum DosingLiftDirection
    {
        Up,
        Down,
    }
}
