/*
 * Operation states of the application; several later names are aliases that share a number with an
 * earlier member.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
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

        LabX,
        // the login view's switch to LabX (in this place Mono names the value LabX)
        LabX_StandBy = LabX,
        /// <summary>
        /// Busy counts on from LabX_StandBy, which is 15, so Busy is 16.
        /// </summary>
        Busy,
        /// <summary>
        /// Idle equals User, value 4, and so does Ready. A comparison with any of the three gives
        /// the same result, and a switch can use only one of them as a case label.
        /// </summary>
        Idle = User,
        /// <summary>
        /// Testing is fixed at 18 and the members after it count on from there: Standby is 19 and
        /// GuiInitWait is 21. No member has the value 17 or 22.
        /// </summary>
        Testing = 18,
        Standby,
        CalculatingServiceMode,
        GuiInitWait,
        Ready = User,
        Setup = 23,
        Shutdown,
        ShutDownRunning,
        Active,
        Adjustment,
        Administration,
        BatchRun,
        BusyDuringPowerFail,
        CalculatingUserMode,
        CriticalConstruction,
        DisplayAutoZero,
        DlcStartupSimFileNotFoundError,
        ElevatedLogin,
        Error = BridgeError,
        Error_Pairing = PairingError,
        EvoGui = 38,
        InstrumentStatusCheck,
        LoadcellMissing = 41,
        Measurement,
        ModuleReady,
        NotConnected = LabX,
        Opr02Maintenance = 45,
        PostInitializing,
        Restricted,
        RoutineTestDialogForeground,
        Run,
        RunningOtherRequestsOnly,
        SampleOrderScreen,
        Session,
        SmartViewResources,
        StandaloneMode,
    }
}
