/*
 * XM0058 error codes, with None as 0 and the rest 1 to 6. DosingLiftBlocked is 4 here but 5 in
 * XM0056Error.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum XM0058Error
    {
        None = 0,
        DosingLiftInitializationError,
        MotorTemperatureOrCurrentFault,
        PositionNotReached,
        DosingLiftBlocked,
        DosingLiftOverload,
        NoVialDetected,
    }
}
