/*
 * Answers a web-service request for the active weighing task's task IDs and result IDs, each
 * paired with a translated label. Execute holds the shared service lock and returns an error when
 * there is no current task or the task has no method. Otherwise it builds two arrays. Task ID
 * values come from the task itself; result ID values come from the current item when that item is
 * a weighing result item. The method's TaskIdCount and ResultIdCount decide how many of the three
 * slots appear, in slot order.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
    using LabelFieldId = PRIRONOR.DaVinci.WebServiceContracts.WeighingTask.LabelFieldId;

    /// <summary>
    /// Provides a command that when executed retrieves the task and result ids, and populates the <seealso cref="GetTaskAndResultIdsResponse" />
    /// that is later returned as response.
    /// </summary>
    internal class GetTaskAndResultIdsCommand : SyncCommand<GetTaskAndResultIdsRequest, GetTaskAndResultIdsResponse>
    {
        #region Constants

        /// <summary>
        /// Thresholds compared with the method's ID counts. Slots one and two need the count to be
        /// at least their number; slot three needs the count to be exactly three.
        /// </summary>
        private const int ValueOneId = 1;

        private const int ValueTwoId = 2;

        private const int ValueThreeId = 3;

        #endregion

        #region Fields

        /// <summary>
        /// Represents the weighing task application facade.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GetTaskAndResultIdsCommand"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        public GetTaskAndResultIdsCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            // Stored as given and read on every Execute call.
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
        }
        #endregion

        #region Methods

        ///<summary>
        /// Performs the execution of the command.
        ///</summary>
        public override GetTaskAndResultIdsResponse Execute(GetTaskAndResultIdsRequest request)
        {
            // The task, method and item are all read while the shared service lock is held. The
            // using block releases it on every return.
            using (new LockScope(ServiceLock.Instance))
            {
                // The helpers below dereference CurrentTask.Method without further checks, so this
                // guard must stay ahead of them.
                if (_weighingTaskApplicationFacade.CurrentTask == null || _weighingTaskApplicationFacade.CurrentTask.Method == null)
                {
                    return new GetTaskAndResultIdsResponse
                    {
                        Outcome = WebServiceContracts.Responses.Outcome.Error,
                        ErrorMessage = WebServiceValidationResources.NoneWeighingTaskActive
                    };
                }

                // Task ID values come from the task itself and don't depend on the current item.
                var taskIdLabelsAndValues = GetTaskIdLabelsAndValues(_weighingTaskApplicationFacade.CurrentTask);

                // Unlike the target-weight command, a non-result item isn't an error here. It
                // gives null, and the result ID slots then carry labels with null values.
                var weighingResultItem =
                    _weighingTaskApplicationFacade.CurrentTask.CurrentItem is IWeighingResultItem
                        ? (IWeighingResultItem)_weighingTaskApplicationFacade.CurrentTask.CurrentItem
                        : null;

                // The method decides which result ID slots exist, while the item, which may be
                // null, supplies their values.
                var resultIdLabelsAndValues = GetResultIdLabelsAndValues(_weighingTaskApplicationFacade.CurrentTask.Method, weighingResultItem);

                // Both arrays are always present on success and can be empty when the method's
                // counts are zero.
                return new GetTaskAndResultIdsResponse
                {
                    TaskIdLabelsAndValues = taskIdLabelsAndValues,
                    ResultIdLabelsAndValues = resultIdLabelsAndValues,
                    Outcome = WebServiceContracts.Responses.Outcome.Success
                };
            }
        }

        /// <summary>
        /// Returns one entry per configured task ID slot, in order 1, 2, 3. For example,
        /// TaskIdCount 2 gives TaskIdValue1 and TaskIdValue2 with their translated names, and a
        /// count of zero or less gives an empty array.
        /// </summary>
        private static LabelAndValue[] GetTaskIdLabelsAndValues(IWeighingTask currentTask)
        {
            var taskIdLabelsAndValues = new List<LabelAndValue>();

            if (currentTask.Method.TaskIdCount >= ValueOneId)
            {
                taskIdLabelsAndValues.Add(
                    new LabelAndValue
                    {
                        Id = LabelFieldId.TaskIdValue1,
                        Label = LocalizationHelper.Translate(currentTask.Method.TaskIdName1),
                        Value = currentTask.TaskIdValue1
                    });
            }

            if (currentTask.Method.TaskIdCount >= ValueTwoId)
            {
                taskIdLabelsAndValues.Add(
                    new LabelAndValue
                    {
                        Id = LabelFieldId.TaskIdValue2,
                        Label = LocalizationHelper.Translate(currentTask.Method.TaskIdName2),
                        Value = currentTask.TaskIdValue2
                    });
            }

            // The third slot is added only when the count equals three, not when it is three or
            // more.
            if (currentTask.Method.TaskIdCount == ValueThreeId)
            {
                taskIdLabelsAndValues.Add(
                    new LabelAndValue
                    {
                        Id = LabelFieldId.TaskIdValue3,
                        Label = LocalizationHelper.Translate(currentTask.Method.TaskIdName3),
                        Value = currentTask.TaskIdValue3
                    });
            }

            // Returned as an array for the response contract; the list is local to this call.
            return taskIdLabelsAndValues.ToArray();
        }

        /// <summary>
        /// Mirrors the task ID logic but reads labels from the method and values from the result
        /// item. Each value is null when the item is null, so the labels are still sent.
        /// </summary>
        private static LabelAndValue[] GetResultIdLabelsAndValues(IWeighingMethod weighingMethod, IWeighingResultItem weighingResultItem)
        {
            var resultIdLabelsAndValues = new List<LabelAndValue>();

            if (weighingMethod.ResultIdCount >= ValueOneId)
            {
                resultIdLabelsAndValues.Add(
                    new LabelAndValue
                    {
                        Id = LabelFieldId.ResultIdValue1,
                        Label = LocalizationHelper.Translate(weighingMethod.ResultIdName1),
                        Value = weighingResultItem != null ? weighingResultItem.ResultIdValue1 : null
                    });
            }

            if (weighingMethod.ResultIdCount >= ValueTwoId)
            {
                resultIdLabelsAndValues.Add(
                    new LabelAndValue
                    {
                        Id = LabelFieldId.ResultIdValue2,
                        Label = LocalizationHelper.Translate(weighingMethod.ResultIdName2),
                        Value = weighingResultItem != null ? weighingResultItem.ResultIdValue2 : null
                    });
            }

            // As with the task IDs, the third result slot needs ResultIdCount to be exactly three.
            if (weighingMethod.ResultIdCount == ValueThreeId)
            {
                resultIdLabelsAndValues.Add(
                    new LabelAndValue
                    {
                        Id = LabelFieldId.ResultIdValue3,
                        Label = LocalizationHelper.Translate(weighingMethod.ResultIdName3),
                        Value = weighingResultItem != null ? weighingResultItem.ResultIdValue3 : null
                    });
            }

            // The entries come out in slot order, so index 0 is always slot one when any entry
            // exists.
            return resultIdLabelsAndValues.ToArray();
        }
        #endregion
    }
}
