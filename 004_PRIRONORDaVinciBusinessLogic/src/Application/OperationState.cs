namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    /// <summary>
    /// Lifecycle states of the application, from startup through normal user and service operation
    /// to the DLC restart and blocking sequences.
    /// </summary>
    public enum OperationState
    {
        Initial,
        FirmwareUpdateFirstRun,
        
        DetectingDevices,
        CompletingFirmwareUpdate,
        User,
        Service,
        BridgeError,

        RestartingDlc,

        PreparingDlcRestartInStandaloneState,
        RestartingDlcInStandaloneState,
        CompleteRestartDlcInStandaloneState,

        DlcCommunicationBlocked,
        BlockingDlcCommunication,
        PairingError,
        CompleteStartup,

        LabX
    }
}
