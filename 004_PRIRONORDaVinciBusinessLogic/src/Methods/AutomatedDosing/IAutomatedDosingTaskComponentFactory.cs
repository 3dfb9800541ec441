namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Creates automated dosing items for a task, either from a method template or from a stored
    /// item entity.
    /// </summary>
    internal interface IAutomatedDosingTaskComponentFactory
    {
        /// <summary>
        /// Create item for task from item template.
        /// </summary>
        /// <param name="automatedDosingTask">Task instance.</param>
        /// <param name="automatedDosingItemTemplate">Template to extract.</param>
        /// <returns>New item instance.</returns>
        IInternalWeighingResultItem CreateAutomatedDosingItemFromTemplate(IAutomatedDosingTask automatedDosingTask, IAutomatedDosingItemTemplate automatedDosingItemTemplate);

        /// <summary>
        /// Create item for task from database entity.
        /// </summary>
        /// <param name="itemEntity">Item entity.</param>
        /// <param name="automatedDosingTask">Containing task instance.</param>
        /// <returns>New WeighingItem.</returns>
        IInternalWeighingItem CreateAutomatedDosingItemFromEntity(ItemEntity itemEntity, IAutomatedDosingTask automatedDosingTask);
    }
}
