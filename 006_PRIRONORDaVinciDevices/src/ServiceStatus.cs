/*
 * Lists service states; Available equals Started (2), and the explicit NotGranted at 6 restarts
 * the numbering, which makes Running 14.
 */
namespace PRIRONOR.DaVinci.Devices
{
    public enum ServiceStatus
    {
        NotInitialized,

        Stopped,

        Started,

        Error,

        Deactivated,
        // values read by 004 BusinessLogic
        Available = Started,
        NotGranted = 6,
        Activated,
        ShutDown,
        Ready,
        NotConnected,
        Initializing,
        IncompatibleInterfaceVersion,
        ConnectionError,
        Running,
    }
}
