namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Creates density determination items for a task, either from a method template or from a
    /// stored item entity.
    /// </summary>
    internal interface IDensityDeterminationTaskComponentFactory
    {
        /// <summary>
        /// Create item for task from item template.
        /// </summary>
        /// <param name="densityDeterminationTask">Task instance.</param>
        /// <param name="densityDeterminationItemTemplate">Template to extract.</param>
        /// <returns>New item instance.</returns>
        IInternalWeighingResultItem CreateDensityDeterminationItemFromTemplate(IDensityDeterminationTask densityDeterminationTask, IDensityDeterminationItemTemplate densityDeterminationItemTemplate);

        /// <summary>
        /// Create item for task from database entity.
        /// </summary>
        /// <param name="itemEntity">Item entity.</param>
        /// <param name="densityDeterminationTask">Containing task instance.</param>
        /// <returns>New WeighingItem.</returns>
        IInternalWeighingItem CreateDensityDeterminationItemFromEntity(ItemEntity itemEntity, IDensityDeterminationTask densityDeterminationTask);
    }
}
