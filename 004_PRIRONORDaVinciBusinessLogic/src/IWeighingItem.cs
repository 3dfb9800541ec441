using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents the interface of an weighing item that contains the common properties and methods for a sample and a container.
    /// </summary>
    public interface IWeighingItem : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a value indicating whether this weighing item is new.
        /// </summary>
        /// <value>
        /// <c>true</c> if this weighing item is new; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// A weighing item is new when the item has been created, but not yet been persisted to the database.
        /// </remarks>
        bool IsNew { get; }

        /// <summary>
        /// Gets WeighingItem identifier.
        /// </summary>
        /// <remarks>
        /// This property returns null, if the instance is new or still temporary;
        /// </remarks>
        System.Nullable<long> ItemId { get; }


        /// <summary>
        /// Gets WeighingTask identifier.
        /// </summary>
        long TaskId { get; }

        /// <summary>
        /// Gets WeighingTask.
        /// </summary>
        IWeighingTask Task { get; }

        /// <summary>
        /// Gets WeighingItemTemplate.
        /// </summary>
        IWeighingItemTemplate ItemTemplate { get; }

        /// <summary>
        /// Gets creation datetime.
        /// </summary>
        System.DateTime CreatedAt { get; }

        /// <summary>
        /// Gets a value indicating whether the item has changed since it has been loaded or persisted.
        /// </summary>
        /// <value>
        /// <c>true</c> if the item has been changed; otherwise, <c>false</c>.
        /// </value>
        bool HasChanged { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the item is excluded.
        /// </summary>
        /// <remarks>
        /// Excluding a item means, that the item is no longer considered for statistics generation.
        /// </remarks>
        /// <value>
        /// <c>true</c> if the item is excluded; otherwise, <c>false</c>.
        /// </value>
        bool Excluded { get; set; }

        /// <summary>
        /// Gets or sets a comment for the weighing item.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Gets or sets the unit for the result weight display of weighing item.
        /// </summary>
        WeightUnit DisplayUnit { get; set; }

        /// <summary>
        /// Gets a value whether the item is temporary, means it is not part of any task yet;
        /// </summary>
        bool IsTemporary { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        bool IsDeleted { get; }

        /// <summary>
        /// Gets a value defining, whether a change has changed a property of this object, that is tracked in an audit trail;
        /// </summary>
        bool HasAuditTrailRelevantChanges { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has been disposed; otherwise, <c>false</c>.
        /// </value>
        bool IsDisposed { get; }

        /// <summary>
        /// Gets a flag whether changes of the display unit are supported for the item.
        /// </summary>
        bool IsDisplayUnitChangeSupported { get; }
    }
}
