using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents the interface of a weighing item template.
    /// </summary>
    /// <remarks>
    /// Weighing item templates define the weighing item structure of weighing methods.
    /// </remarks>
    public interface IWeighingItemTemplate : System.ICloneable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the display unit.
        /// </summary>
        WeightUnit DisplayUnit { get; set; }

        /// <summary>
        /// Gets a value indicating whether this weighing item template is new.
        /// </summary>
        /// <value>
        /// <c>true</c> if this item template is new; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// A new item template is an item template that has not been persisted to the database.
        /// </remarks>
        bool IsNew { get; }

        /// <summary>
        /// Gets weighing item template identifier;
        /// </summary>
        /// <remarks>
        /// This property returns null, if the instance is new or still temporary.
        /// </remarks>
        System.Nullable<long> ItemTemplateId { get; }

        /// <summary>
        /// Gets parent WeighingMethod identifier;
        /// </summary>
        long MethodId { get; }

        /// <summary>
        /// Gets WeighingMethod;
        /// </summary>
        /// <remarks>
        /// Returned WeighingMethod isn't deep-cloned, but same as the current instance of weighing item template.
        /// </remarks>
        IWeighingMethod Method { get; }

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
        /// Gets a status of the weighing item.
        /// </summary>
        ItemTemplateStatus Status { get; }

        /// <summary>
        /// Gets a value whether the item template is temporary, means it is not part of any method yet;
        /// </summary>
        bool IsTemporary { get; }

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
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has been disposed; otherwise, <c>false</c>.
        /// </value>
        bool IsDisposed { get; }
    }
}
