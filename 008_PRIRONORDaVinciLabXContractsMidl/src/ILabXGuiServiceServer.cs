namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Server interface of the DaVinci GUI interface.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXGuiServiceServer : IServer  {
                /// <summary>
/// Opens the LabX login screen on the DaVinci screen.
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowLoginScreen(ShowLoginScreenRequest parameters);				
/// <summary>
/// Opens the LabX Home screen on the DaVinci screen.
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowHomeScreen(ShowHomeScreenRequest parameters);				
/// <summary>
/// Opens or updates a LabX dialog (e.g. for selecting a sample sequence in LCMS).
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowContentDialog(ShowContentDialogRequest parameters);				
/// <summary>
/// Opens a message dialog (e.g. error message) in LabX.
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowMessageScreen(ShowMessageScreenRequest parameters);				
/// <summary>
/// Opens the LabX weighing screen instead of the home screen in weigh mode. (MTDV-12571)
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowWeighingScreen(ShowWeighingScreenRequest parameters);				
/// <summary>
/// Opens the LabX input screen instead of the home screen<para/>in SetConfiguration mode or update the screen<para/>in SetResult or KeyInput mode. (MTDV-12573)
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowInputScreen(ShowInputScreenRequest parameters);				
/// <summary>
/// Updates the existing top or right fly-in (e.g. for Datapen manager)
/// </summary>
ShowLabXWindowReply UpdateTopOrRightFlyInScreen(UpdateTopOrRightFlyInScreenRequest parameters);
/// <summary>
/// Updates the existing left fly-in (e.g. for Tolerance manager)
/// </summary>
ShowLabXWindowReply UpdateLeftFlyInScreen(UpdateLeftFlyInScreenRequest parameters);
/// <summary>
/// Controls the task execution state.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetTaskState(SetTaskStateRequest parameters);				
/// <summary>
/// Controls the fly-in state.
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply SetFlyInState(SetFlyInStateRequest parameters);				
/// <summary>
/// Controls the hardkeys. Hard keys are OK, Advance, Zero, Step/Position, FN1, FN2, FN3, Mode and Abort.
/// </summary>
void SetHardKey(SetHardKeyRequest parameters);
/// <summary>
/// Controls the SmartTrac display.
/// </summary>
void SetSmartTrac(SetSmartTracRequest parameters);
/// <summary>
/// Display the system state.
/// </summary>
void DisplaySystemState(DisplaySystemStateRequest parameters);
/// <summary>
/// Shows the test execution UI<para/>in SetConfiguration mode, a dialog to kickoff a test for MTDV-12576 is displayed,<para/>in SetTestResult mode, the test result dialog for MTDV-13656 is displayed<para/>and in GetUserConfirmation mode, the confirmation dialog for MTDV-12577 within a running test execution is displayed.
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowTestExecutionUI(ShowTestExecutionUIRequest parameters);				
/// <summary>
/// Configure MC/HC screen-saver time
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetUserInactivityDetectionTime(SetUserInactivityDetectionTimeRequest parameters);				
/// <summary>
/// Displays the Wizard with the connectd inclinometers in LabX
/// </summary>
ShowLabXWindowReply ShowInclinometerWizard(ShowLabXWindowRequestBase parameters);
/// <summary>
/// Displays the Wizard to connect a PnP/StaticView/RightBase device in LabX
/// </summary>
ShowLabXWindowReply ShowPnPDeviceWizard(ShowPnPDeviceWizardRequest parameters);
/// <summary>
/// Display Screen with information about the connected weighting device
/// </summary>
ShowLabXWindowReply ShowBalanceInfoScreen(ShowLabXWindowRequestBase parameters);
/// <summary>
/// Displays the Settings screen (instead of the LabX homescreen) in GetUserConfirmation mode
/// </summary>
ShowLabXWindowReply ShowSettingsScreen(ShowSettingsScreenRequest parameters);
/// <summary>
/// Shows the adjustment execution UI<para/>in SetConfiguration mode, a dialog to kickoff an adjustment for MTDV-12709 is displayed<para/>in SetAdjustmentResult mode, the test result dialog for MTDV-13936 is displayed<para/>and in GetUserConfirmation mode, the confirmation dialog for MTDV-12710 within a running adjustment execution is displayed.
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowAdjustmentExecutionUI(ShowAdjustmentExecutionUIRequest parameters);				
/// <summary>
/// Activates and deactivates SmartView sensor.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void SetSmartView(SetSmartViewRequest parameters);				
/// <summary>
/// Shows Weighing or Adjustment screen instead of the home screen in weigh mode or in adjustment mode including the tolerance panel
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowContainerScreen(ShowContainerScreenRequest parameters);				
/// <summary>
/// Beep acoustic feedback.
/// </summary>
/// <param name="parameters">Input parameters.</param>
void Beep(BeepRequest parameters);				
/// <summary>
/// Notify that the embedded screen is canceled without waiting for LabX to request it.
/// Not Exposed.
/// </summary>
void CancelDaVinciScreen();				
/// <summary>
/// Shows the MC6 test weight input screen for dosing. It configures and handles analog ports
/// </summary>
/// <param name="parameters">Input parameters.</param>
ShowLabXWindowReply ShowDosingExecutionUI(ShowDosingExecutionUIRequest parameters);				
/// <summary>
/// Opens the specific LabX window in asynchonous manner matching manualOperationType
/// </summary>
ShowLabXWindowReply ShowManualOperationScreen(ShowManualOperationScreenRequest parameters);
ShowLabXWindowReply ShowDosingPositionUI(ShowDosingPositionUIRequest parameters);
    }
}
