/*
 * Defines an internal weighing result backed by a ResultEntity. It carries its item and task IDs,
 * sort order and weighing step number, and adds delete marking, change reset and a method that
 * attaches its item.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Interface for internally used methods for accessing result class.
    /// </summary>
    internal interface IInternalWeighingResult : IWeighingResult, INotifyPropertyChanged, IDisposable, IDatabaseObject<ResultEntity>
    {
        void MarkAsDeleted();

        long ItemId { get; set; }

        long TaskId { get; set; }

        void SetItem(IWeighingResultItem item);

        long SortOrder { get; set; }

        void ResetChanged();

        long WeighingStepNumber { get; set; }
    }
}
