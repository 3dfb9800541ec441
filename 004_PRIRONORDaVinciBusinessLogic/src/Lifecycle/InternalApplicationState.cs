/*
 * Names the internal application lifecycle states, including startup, DLC restart and blocked
 * communication stages, error states and LabX mode.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  internal enum InternalApplicationState
  {
    /// <summary>
    /// Value zero, so the default.
    /// </summary>
    Initial,
    DetectingDevices,
    CompleteFirmwareUpdate,
    User,
    Service,
    BridgeError,
    RestartingDlcInStartup,
    PreparingDlcRestartInStandalone,
    RestartingDlcInStandalone,
    CompleteRestartDlcInStandaloneState,
    BlockingDlcCommunication,
    DlcCommunicationBlocked,
    PairingError,
    LabX,
    Startup,
    Started,
    Running,
    Operational,
    Final,
    CompleteStartup
  }
}
