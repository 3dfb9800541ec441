namespace PRIRONOR.DaVinci.Gui.GuiServices.Dosing
{
    /// <summary>
    /// Shorthands for <see cref="ISampleChangerAdjustmentWorkflow"/>.
    /// </summary>
    public static class SampleChangerAdjustmentWorkflowExtensions
    {
        /// <summary>
        /// Cancels the running operation; the caller learns about the end through the
        /// operation's own completion callback, so nothing is done when the cancel finishes.
        /// </summary>
        public static void CancelOperation(this ISampleChangerAdjustmentWorkflow workflow)
        {
            workflow.CancelOperation(() => { });
        }
    }
}
