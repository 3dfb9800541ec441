namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using PRIRONOR.DaVinci.BusinessLogic.Tasks.Weighing;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;

    /// <summary>
    /// Factory to execute the creation of the sample changer workflows.
    /// </summary>
    internal interface ISampleChangerWorkflowFactory
    {
        /// <summary>
        /// Returns a new sample changer workflow for the task when one is required. The name
        /// implies null when none is needed, so callers should test the result before using it.
        /// itemChangeFinishedHandler is handed to the workflow to be told when an item change has
        /// finished.
        /// </summary>
        ISampleChangerWorkflow CreateNewSampleChangerWorkflowIfRequired(
            IWeighingTask task,
            IItemChangeFinishedHandler itemChangeFinishedHandler);
    }
}
