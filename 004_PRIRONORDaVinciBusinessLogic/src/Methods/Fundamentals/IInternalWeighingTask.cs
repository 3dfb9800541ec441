namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Interface for internally used methods for accessing weighing task class.
    /// </summary>
    internal interface IInternalWeighingTask : IWeighingTask, IDatabaseObject<TaskEntity>
    {
        new bool IsNew { get; }

        new bool IsDeleted { get; }

        /// <summary>
        /// event for watching if any item was added or removed from the current task
        /// </summary>
        event EventHandler ItemsCollectionChanged;

        /// <summary>
        /// event for watching if any property of any item within the collection has been changed
        /// </summary>
        event PropertyChangedEventHandler PropertyOfItemChanged;

        /// <summary>
        /// Set to true to tell the save routine not to increase the TaskID to keep a task in a state to create a new template.
        /// </summary>
        bool PreserveTaskId { get; }

        /// <summary>
        /// Instantiates an item from each ItemTemplate for each ItemTemplateGroup of the method and organizes them into ItemGroups.
        /// </summary>
        void CreateAndAddItemFromEachTemplateAndSelectDefaultItem();

        /// <summary>
        /// Increases the result ID counter by one and puts that value into the Tasks ResultId1 property.
        /// </summary>
        /// <remarks>Task must be fetched from database.</remarks>
        /// <returns>Counter (in case of transaction error it would roll back and thisil the saving of ResultId1 would fail, too</returns>
        int IncrementResultIdCounter();

        /// <summary>
        /// Overrides the HasChanged flag directly.
        /// </summary>
        void SetHasChanged(bool status);

        /// <summary>
        /// Execution flags for normal runs and runs started by the user.
        /// </summary>
        void SetIsExecuting(bool isExecuting);

        void SetIsExecutingOnUserTrigger(bool isExecuting);

        /// <summary>
        /// Releases loaded items.
        /// </summary>
        void UnloadItems();

        void SwitchToVersion(IWeighingMethod method);

        /// <summary>
        /// Saves the task; PreserveTaskId keeps the task ID from being increased.
        /// </summary>
        void Save();        
    }
}
