/*
 * Reports how an alibi memory operation ended; None and Success are both zero.
 */
namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    public enum AlibiMemoryOperationResult
    {
        Success,

        GeneralError,

        OperationRefused,
        None = Success,
    }
}
