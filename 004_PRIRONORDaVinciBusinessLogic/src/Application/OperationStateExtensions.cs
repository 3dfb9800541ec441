namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Extension methods related to the different <see cref="OperationState"/>s
    /// </summary>
    public static class OperationStateExtensions
    {
        /// <summary>
        /// Checks if the current operation state is a startup state
        /// </summary>
        /// <param name="state">The state to check</param>
        /// <returns>True if the current operation state is a startup state</returns>
        public static bool IsStartupState(this OperationState state)
        {
            return state == OperationState.CompletingFirmwareUpdate
                   || state == OperationState.FirmwareUpdateFirstRun
                   || state == OperationState.DetectingDevices
                   || state == OperationState.Initial
                   || state == OperationState.RestartingDlc
                   || state == OperationState.CompleteStartup;
        }

        /// <summary>
        /// Checks if the provided <see cref="OperationState"/> is a firmware update state
        /// </summary>
        /// <param name="state">The state to check</param>
        /// <returns>True if the provided <see cref="OperationState"/> is a firmware update state</returns>
        public static bool IsFirmwareUpdateState(this OperationState state)
        {
            return state == OperationState.CompletingFirmwareUpdate
                   || state == OperationState.FirmwareUpdateFirstRun;
        }

        /// <summary>
        /// Checks if the current operation state is stand alone
        /// </summary>
        /// <param name="state">The state to check</param>
        /// <returns>True if the current operation state is stand alone state</returns>
        public static bool IsStandaloneState(this OperationState state)
        {
            // Standalone covers User, Service and every state where DLC communication is limited.
            return state == OperationState.User || state == OperationState.Service || state.IsDlcCommunicationLimited();
        }

        /// <summary>
        /// Checks if DLC communication is limited in the current operation state.
        /// </summary>
        /// <param name="state">The operation state to check</param>
        /// <returns>True if DLC communication is not possible in the current operation state.</returns>
        public static bool IsDlcCommunicationLimited(this OperationState state)
        {
            // These states also count as standalone, so a standalone check alone does not mean
            // communication is possible.
            return state == OperationState.PreparingDlcRestartInStandaloneState
                   || state == OperationState.RestartingDlcInStandaloneState
                   || state == OperationState.BlockingDlcCommunication
                   || state == OperationState.DlcCommunicationBlocked
                   || state == OperationState.CompleteRestartDlcInStandaloneState;
        }

        /// <summary>
        /// Checks if the current operation state is LabX
        /// </summary>
        /// <param name="state">The state to check</param>
        /// <returns>True if the current operation state is LabX</returns>
        public static bool IsLabXState(this OperationState state)
        {
            return state == OperationState.LabX;
        }

        /// <summary>
        /// Checks if there is some kind of hardware error.
        /// </summary>
        /// <param name="state">The state to check</param>
        /// <returns>True if the current operation state is BridgeError or PairingError</returns>
        public static bool IsHardwareErrorState(this OperationState state)
        {
            // Only the bridge and pairing errors count; other failure states are not included.
            return state == OperationState.BridgeError || state == OperationState.PairingError;
        }

        /// <summary>
        /// Checks if bridge is connected (it is possible to communicate with Bridge)
        /// </summary>
        /// <param name="state">The state to check</param>
        /// <returns>True if the current state is User, Service or LabX</returns>
        public static bool IsBridgeConnected(this OperationState state)
        {
            // LabX is included here but is not a standalone state.
            return state == OperationState.User || state == OperationState.Service || state == OperationState.LabX;
        }
    }
}
