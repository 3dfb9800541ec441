/*
 * Defines an internal result item that combines the internal weighing item with result handling.
 * Results for all weighing steps load from result and dosing head result entities. The result of
 * the current weighing step can be set or read, new results can be created, and all results can be
 * enumerated. SmartTrac availability and tolerance unit changes can also be applied.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Interface for internally used methods for accessing WeighingResultItem class.
    /// </summary>
    internal interface IInternalWeighingResultItem : IInternalWeighingItem, IDatabaseObject<ItemEntity>, IWeighingResultItem
    {
        /// <summary>
        /// Raised when the item completes; the EventHandler carries no data beyond the sender.
        /// </summary>
        event EventHandler ItemCompleted;
        
        bool HasResultForAllWeighingSteps { get; }

        void LoadResultForAllWeighingSteps(IEnumerable<ResultEntity> resultEntities, IEnumerable<DosingHeadResultEntity> dosingHeadResultEntities);

        void SetResultForCurrentWeighingStep(IWeighingResult result);

        IWeighingResult GetResultForCurrentWeighingStep();

        IWeighingResult CreateNewResult();

        void ApplyIsSmartTracAvailable(bool isAvailable);
        void ApplyToleranceUnitChanges(IList<WeightUnit> availableToleranceUnits);

        IEnumerable<IWeighingResult> AllResults { get; }
    }
}
