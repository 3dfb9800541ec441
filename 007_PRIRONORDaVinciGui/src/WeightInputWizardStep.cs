namespace PRIRONOR.DaVinci.Gui {
    public enum WeightInputWizardStep {

        /// <summary>
        /// Placeholder for CanGoBack to distinguish value in this step from the first defined step.
        /// </summary>
        Initial,

        /// <summary>
        /// Selection is 1 and TestWeightEditor is 2; Initial and Finished bracket the real steps.
        /// </summary>
        Selection,

        TestWeightEditor,

        /// <summary>
        /// Placeholder for CanGoNext to distinguish value in CloseAndEvaluateResult step from the last defined step.
        /// </summary>
        Finished
    }
}
