using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents a interface of a weighing task;
    /// </summary>
    public interface IWeighingTask : System.ComponentModel.INotifyPropertyChanged, System.IDisposable
    {
        /// <summary>
        /// Determines whether task has some work in progress;
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        bool IsNew { get; }

        /// <summary>
        /// Gets a value whether the task is temporary, means it is not part of any session yet;
        /// </summary>
        bool IsTemporary { get; }

        /// <summary>
        /// Gets the task ID.
        /// </summary>
        /// <value>The task ID.</value>
        System.Nullable<long> TaskId { get; }

        /// <summary>
        /// Gets the method object.
        /// </summary>
        /// <value>The method.</value>
        IWeighingMethod Method { get; }

        /// <summary>
        /// Gets the current item.
        /// </summary>
        /// <value>The current item.</value>
        IWeighingItem CurrentItem { get; }

        /// <summary>
        /// Set the current item.
        /// </summary>
        /// <remarks>Prerequisite is that the item specified is part of the task. If it is not, no action is performed.</remarks>
        void SetCurrentItem(IWeighingItem weighingItem);

        /// <summary>
        /// Gets the creation date and time.
        /// </summary>
        /// <value>The creation date and time.</value>
        System.DateTime CreatedAt { get; }

        /// <summary>
        /// Gets the name of the Windows user that created the task.
        /// </summary>
        /// <value>The name of the Windows user that created the task.</value>
        string CreatedBy { get; }

        /// <summary>
        /// Gets a value indicating whether the aggregate weighing task or any of its sub-objects has been changed since it has been loaded or persisted.
        /// </summary>
        /// <value>
        /// <c>true</c> if the weighing task has been changed; otherwise, <c>false</c>.
        /// </value>
        bool HasRecursiveChanged { get; }

        /// <summary>
        /// Gets or sets the task status.
        /// </summary>
        /// <value>The task status.</value>
        TaskStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the first task identifier value.
        /// </summary>
        /// <value>The task identifier 1.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        string TaskIdValue1 { get; set; }

        /// <summary>
        /// Gets or sets the second task identifier value.
        /// </summary>
        /// <value>The task identifier 2.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        string TaskIdValue2 { get; set; }

        /// <summary>
        /// Gets or sets the third task identifier value.
        /// </summary>
        /// <value>The task identifier 3.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        string TaskIdValue3 { get; set; }

        /// <summary>
        /// Gets or sets the first value for the task identifier.
        /// </summary>
        /// <param name="dateFormat">Format for date representation.</param>
        /// <returns>The TaskIdValue1.</returns>
        string GetTaskIdValue1(string dateFormat);

        /// <summary>
        /// Gets or sets the second value for the task identifier.
        /// </summary>
        /// <param name="dateFormat">Format for date representation.</param>
        /// <returns>The TaskIdValue2.</returns>
        string GetTaskIdValue2(string dateFormat);

        /// <summary>
        /// Gets or sets the third value for the task identifier.
        /// </summary>
        /// <param name="dateFormat">Format for date representation.</param>
        /// <returns>The TaskIdValue3.</returns>
        string GetTaskIdValue3(string dateFormat);

        /// <summary>
        /// Gets the task items.
        /// </summary>
        /// <value>The items.</value>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        List<IWeighingItem> Items { get; }

        /// <summary>
        /// Gets a value indicating whether this balance in level.
        /// </summary>
        /// <remarks>
        /// If the monitoring is not supported null is returned;
        /// </remarks>
        /// <value>True if balance is in level, otherwise false; Null if monitoring is not supported.</value>
        System.Nullable<bool> InLevel { get; }
        
        /// <summary>
        /// Gets a value indicating whether the weighing task or any its sub-objects has been changed since it has been loaded or persisted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the weighing task has been changed; otherwise, <c>false</c>.
        /// </value>
        bool HasChanged { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        bool IsDeleted { get; }

        /// <summary>
        /// Gets a value defining, whether a change has changed a property of this object, that is tracked in an audit trail;
        /// </summary>
        bool HasAuditTrailRelevantChanges { get; }

        /// <summary>
        /// Gets a value indicating whether a new measure can be triggered.
        /// </summary>
        bool IsMeasuringAllowed { get; }

        /// <summary>
        /// Extracts the new method.
        /// </summary>
        /// <returns>The new method.</returns>
        IWeighingMethod ExtractNewMethod();

        /// <summary>
        /// Validates the active units. This method should be used when scales is added.
        /// When method references to some balance type and scales is removed, this units could be unavailable. 
        /// This is the reason for validating this units when the method is requested from GO panel.
        /// </summary>
        /// <param name="activeUnits">List of active units to validate.</param>
        /// <returns>True is all active units are available.</returns>
        bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits);

        /// <summary>
        /// Gets units which can be used to display task ld result weights and method items unit.
        /// </summary>
        /// <remarks>A list of all units which can be used to display result weights depending on the task BalanceType.</remarks>
        IEnumerable<WeightUnit> AvailableDisplayUnits { get; }

        /// <summary>
        /// Gets a list of units which can be used to display result weights and method items unit respecting a method. 
        /// </summary>
        /// <remarks>A list of all units which can be used to display result weights depending on the task BalanceType.</remarks>
        IEnumerable<WeightUnit> GetAvailableDisplayUnitsForMethod(IWeighingMethod weighingMethod);
        
        /// <summary>
        /// Gets a list of units which can be used in GO page for target weight, low and upp tolerance depending on the task BalanceType.
        /// </summary>
        IEnumerable<WeightUnit> GetAvailableTargetUnitsForMethod(IWeighingMethod weighingMethod);

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has been disposed; otherwise, <c>false</c>.
        /// </value>
        bool IsDisposed { get; }

        /// <summary>
        /// Gets the value, which determines whether InfoValue is enabled.
        /// </summary>
        IInfoValueProvider GetInfoValueProvider { get; }

        /// <summary>
        /// Flag telling whether target weight can be presented to the user.
        /// </summary>
        bool IsInfoValueEnabled { get; }

        /// <summary>
        /// Applies a pretare, if the method templates have been configured to use it.
        /// </summary>
        void ApplyPretare();

        /// <summary>
        /// Sets the callback, which gets called if applying a pretare fails.
        /// </summary>
        void SetPretareResetFailedHandler(System.Action handler);

        /// <summary>
        /// The task manager need this handle to identify the task.
        /// </summary>
        System.Guid TaskHandle { get; }

        /// <summary>
        /// Finishes the task after only billing result was added.
        /// </summary>
        void FinalizeTask();
    }
}
