/*
 * Names the lifecycle events, such as restart and shutdown requests, DLC status reports, timeouts
 * and mode switches; several share names with the internal application states.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  public enum Trigger
  {
    /// <summary>
    /// Value zero, so the default.
    /// </summary>
    Init,
    RestartRequested,
    ShutdownRequested,
    StartApplicationDlcConfigured,
    StartApplicationDlcNotConfigured,
    DlcRunningAfterTerminalRestartOnly,
    DlcWrongPairing,
    DlcError,
    DlcRunning,
    FwUpdateCompleted,
    TimeoutDetectDevices,
    TimeoutRestartDlc,
    DlcCommunicationStopped,
    RestartDlc,
    CompleteRestartDlcDone,
    BlockingDlcCommunication,
    DlcCommunicationBlockedDone,
    TimeoutDlcCommunicationBlocked,
    StartupCompleted,
    StartupFailed,
    BridgeError,
    SwitchToStandalone,
    SwitchToLabX,
  }
}
