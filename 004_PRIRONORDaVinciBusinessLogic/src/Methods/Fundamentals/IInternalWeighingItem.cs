/*
 * Defines the internal contract for a weighing item backed by an ItemEntity. It adds a task ID
 * setter, template ID, sort order, delete marking and change reset. It also covers switching to a
 * template version or an extracted template, writing back to a template, and validating or
 * applying weight units.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Interface for internally used methods for accessing item class.
    /// </summary>
    internal interface IInternalWeighingItem : IWeighingItem, INotifyPropertyChanged, IDatabaseObject<ItemEntity>, IDisposable
    {
        /// <summary>
        /// Declared with new, so it hides an inherited IsDeleted member when the item is accessed
        /// through this interface.
        /// </summary>
        new bool IsDeleted { get; }

        void MarkAsDeleted();

        void SetTaskId(long taskId);

        long ItemTemplateId { get; }

        long SortOrder { get; set; }

        void ResetChanged();

        void SwitchToVersion(IWeighingItemTemplate template);

        void SwitchToExtracted(IWeighingItemTemplate template);

        void WriteBackToItemTemplate(IInternalWeighingItemTemplate template);

        bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits);

        void ApplyDisplayUnitChanges(IList<WeightUnit> availableDisplayUnits);
    }
}
