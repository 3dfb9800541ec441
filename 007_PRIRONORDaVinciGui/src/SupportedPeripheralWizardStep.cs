namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// used to distinguish the steps of the PeripheralWizard
    /// </summary>
    internal enum SupportedPeripheralWizardStep {
        /// <summary>
        /// the instruction how to detect a peripheral of the certain kind
        /// </summary>
        PreconditionCheck,

        /// <summary>
        /// the input for the peripheral name
        /// </summary>
        PeripheralName,

        /// <summary>
        /// the screen for successfully adding the peripheral
        /// </summary>
        SuccesssPopup 
    }
}
