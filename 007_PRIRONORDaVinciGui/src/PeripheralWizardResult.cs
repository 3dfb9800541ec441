namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// enum to specify how the peripheral wizard finished interacting with the user.
    /// </summary>
    public enum PeripheralWizardResult {
        /// <summary>
        /// the user canceled using the wizard
        /// </summary>
        Cancel,

        /// <summary>
        /// the user navigated to the previous step in the wizard
        /// </summary>
        Back,

        /// <summary>
        /// the user navigated to the next step in the wizard
        /// </summary>
        Next,

        /// <summary>
        /// the user confirmed the peripheral
        /// </summary>
        Confirm
    }
}
