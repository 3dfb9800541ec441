/*
 * Converts a business-logic weighing result item into the web-service WeighingItem contract.
 * Convert gathers the item's result IDs, its task's IDs and a translated result state, and adds
 * the alibi ID and weight sample only when the item has a result. Both ID helpers follow the same
 * rule: the method's configured ID count limits how many of the three slots are read, and null
 * slots are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using WeighingItem = PRIRONOR.DaVinci.WebServiceContracts.WeighingTask.WeighingItem;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class WeighingResultItemConverter : IWeighingResultItemConverter
    {
        public WeighingItem Convert(IWeighingResultItem weighingResultItem)
        {
            var resultIds = GetResultIds(weighingResultItem);
            var resultState = GetResultState(weighingResultItem.QuickState);
            var taskIds = GetTaskIds(weighingResultItem.Task);

            var weighingItem = new WeighingItem
            {
                ResultIds = resultIds,
                ResultState = resultState,
                TaskIds = taskIds
            };

            // Without a result, AlibiId and WeightSample stay at the contract's defaults.
            if (weighingResultItem.HasResult)
            {
                var weighingResult = weighingResultItem.Result;
                var weightSample = weighingResult.ToWeightSample();
                    
                weighingItem.AlibiId = weighingResult.AlibiId;
                weighingItem.WeightSample = weightSample;
            }

            return weighingItem;
        }

        /// <summary>
        /// Example: ResultIdCount 2 with values "A", null, "C" returns ["A"]. The null second slot
        /// is dropped and the third is beyond the count, so positions in the array need not match
        /// slot numbers. A count of 0 gives an empty array, and counts above 3 still read at most
        /// three slots.
        /// </summary>
        private static string[] GetResultIds(IWeighingResultItem weighingResultItem)
        {
            var resultIds = new List<String>();

            if (weighingResultItem.Task.Method.ResultIdCount >= 1 && weighingResultItem.ResultIdValue1 != null)
            {
                resultIds.Add(weighingResultItem.ResultIdValue1);
            }

            if (weighingResultItem.Task.Method.ResultIdCount >= 2 && weighingResultItem.ResultIdValue2 != null)
            {
                resultIds.Add(weighingResultItem.ResultIdValue2);
            }

            if (weighingResultItem.Task.Method.ResultIdCount >= 3 && weighingResultItem.ResultIdValue3 != null)
            {
                resultIds.Add(weighingResultItem.ResultIdValue3);
            }

            return resultIds.ToArray();
       }

        /// <summary>
        /// Maps each QuickState member to the ResultState member of the same name; any other value
        /// throws NotSupportedException naming the value and its type.
        /// </summary>
        private static ResultState GetResultState(QuickState quickState)
        {
            switch (quickState)
            {
                case QuickState.Undefined: return ResultState.Undefined;
                case QuickState.Ok: return ResultState.Ok;
                case QuickState.NotOk: return ResultState.NotOk;
                case QuickState.Excluded: return ResultState.Excluded;
                case QuickState.ItemSpecific: return ResultState.ItemSpecific;
                default:
                    var errorMessage = string.Format(CultureInfo.InvariantCulture, "'{0}' of type '{1}' is not supported.", quickState, typeof(QuickState));
                    throw new NotSupportedException(errorMessage);
            }
        }

        /// <summary>
        /// Reads the task's ID values under the same count and null rules as GetResultIds, using
        /// the method's TaskIdCount.
        /// </summary>
        private static string[] GetTaskIds(IWeighingTask task)
        {
            var taskIds = new List<string>();

            if (task.Method.TaskIdCount >= 1 && task.TaskIdValue1 != null)
            {
                taskIds.Add(task.TaskIdValue1);
            }

            if (task.Method.TaskIdCount >= 2 && task.TaskIdValue2 != null)
            {
                taskIds.Add(task.TaskIdValue2);
            }

            if (task.Method.TaskIdCount >= 3 && task.TaskIdValue3 != null)
            {
                taskIds.Add(task.TaskIdValue3);
            }

            return taskIds.ToArray();
        }
    }
}
