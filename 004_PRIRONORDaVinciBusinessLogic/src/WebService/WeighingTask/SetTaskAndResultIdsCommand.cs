/*
 * Handles a web-service request that writes task-ID and result-ID values, and their labels, for
 * the current weighing task. Under the shared service lock, Execute validates all values first. It
 * then checks that the user may configure methods and that the method is not locked. Only after
 * both checks does it write, in this order: result-ID values on the current item, labels on an
 * editable method obtained from the method service and saved back, then task-ID values on the
 * task. Each value check runs in sequence: the ID position must be activated, an automatically
 * suffixed ID cannot be set by hand, then a general identifier check applies. Failures return an
 * Error response; an unknown ID kind during writing throws NotSupportedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using LabelFieldId = PRIRONOR.DaVinci.WebServiceContracts.WeighingTask.LabelFieldId;
using MethodType = PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.MethodType;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    /// <summary>
    /// Represents a command for setting task id and/or result id labels + values on current task or item.
    /// </summary>
    internal class SetTaskAndResultIdsCommand : SyncCommand<SetTaskAndResultIdsRequest, SetTaskAndResultIdsResponse>
    {
        /// <summary>
        /// The value One Id
        /// </summary>
        private const int ValueOneId = 1;

        /// <summary>
        /// The value Two Id
        /// </summary>
        private const int ValueTwoId = 2;

        /// <summary>
        /// The value Three Id
        /// </summary>
        private const int ValueThreeId = 3;

        /// <summary>
        /// The result id value validation parameter name
        /// </summary>
        private const string ResultIdValueValidationParameterName = "ResultIdValue";

        /// <summary>
        /// The task id value validation parameter name
        /// </summary>
        private const string TaskIdValueValidationParameterName = "TaskIdValue";

        /// <summary>
        /// The weighing task application facade.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// The weighing method service.
        /// </summary>
        private readonly IWeighingMethodService _weighingMethodService;

        /// <summary>
        /// The permission service
        /// </summary>
        private readonly IPermissionService _permissionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetTaskAndResultIdsCommand"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">The weighing task application facade.</param>
        /// <param name="weighingMethodService">The weighing method service.</param>
        /// <param name="permissionService">The permission service.</param>
        public SetTaskAndResultIdsCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IWeighingMethodService weighingMethodService, IPermissionService permissionService)
        {
            // The method service provides StartEdit and SaveChanges for the label changes; the
            // permission service gates the command on the ConfigureMethods operation.
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _weighingMethodService = weighingMethodService;
            _permissionService = permissionService;
        }

        /// <summary>
        /// Executes the webservice command.
        /// </summary>
        /// <param name="setTaskAndResultIdsRequest">The SetTaskAndResultIdsRequest.</param>
        /// <returns>The SetTaskAndResultIdsResponse.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "The requests must be validated by its id.")]
        public override SetTaskAndResultIdsResponse Execute(SetTaskAndResultIdsRequest setTaskAndResultIdsRequest)
        {
            // The lock covers validation and all three writes, so the current task, item and
            // method stay consistent for the whole request.
            using (new LockScope(ServiceLock.Instance))
            {
                // Value validation runs before the permission check. Both run before any write, so
                // a request rejected by either one changes nothing.
                string requestValidationMessage = ValidateSetTaskAndResultIdsRequestParameters(_weighingTaskApplicationFacade.CurrentTask.Method, setTaskAndResultIdsRequest);
                if (!string.IsNullOrEmpty(requestValidationMessage))
                {
                    return CreateSetTargetValueAndToleranceResponseWithErrorMeessage(requestValidationMessage);
                }

                // The permission check is needed because the command always saves the method, even
                // when only values were sent.
                string commandExecutionAllowedValidationMessage = CommandExecutionAllowed(_weighingTaskApplicationFacade.CurrentTask.Method);
                if (!string.IsNullOrEmpty(commandExecutionAllowedValidationMessage))
                {
                    return CreateSetTargetValueAndToleranceResponseWithErrorMeessage(commandExecutionAllowedValidationMessage);
                }

                // When the current item is not a weighing result item, result-ID values are
                // silently skipped. Their labels are still written to the method below.
                var weighingResultItem = _weighingTaskApplicationFacade.CurrentTask.CurrentItem as IWeighingResultItem;
                if (weighingResultItem != null)
                {
                    SetResultIdValuesOnCurrentItem(weighingResultItem, setTaskAndResultIdsRequest.ResultIdLabelsAndValues);
                }

                // Labels go to the method definition, while values go to the current item and
                // task. The method is edited and saved before the task-ID values are set.
                SetTaskIdAndResultIdLabelsOnWeighingMethod(_weighingTaskApplicationFacade.CurrentTask.Method, setTaskAndResultIdsRequest.TaskIdLabelsAndValues, setTaskAndResultIdsRequest.ResultIdLabelsAndValues);

                // Null entries and non-task IDs in the array are ignored here, as in the other
                // setters.
                SetTaskIdValuesOnCurrentTask(_weighingTaskApplicationFacade.CurrentTask, setTaskAndResultIdsRequest.TaskIdLabelsAndValues);

                return new SetTaskAndResultIdsResponse() { Outcome = WebServiceContracts.Responses.Outcome.Success };
            }
        }

        /// <summary>
        /// Creates the set task and result ids response with error meessage.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>The SetTaskAndResultIdsResponse.</returns>
        private static SetTaskAndResultIdsResponse CreateSetTargetValueAndToleranceResponseWithErrorMeessage(string errorMessage)
        {
            // The name is shared with the other command, but this one builds a
            // SetTaskAndResultIdsResponse with Outcome Error and the given message.
            return new SetTaskAndResultIdsResponse() { Outcome = WebServiceContracts.Responses.Outcome.Error, ErrorMessage = errorMessage };
        }

        /// <summary>
        /// Validates the set task and result ids request parameters.
        /// </summary>
        /// <param name="weighingMethod">The weighing method.</param>
        /// <param name="setTaskAndResultIdsRequest">The set task and result ids request.</param>
        /// <returns>The validation message.</returns>
        private static string ValidateSetTaskAndResultIdsRequestParameters(IWeighingMethod weighingMethod, SetTaskAndResultIdsRequest setTaskAndResultIdsRequest)
        {
            // Task IDs are checked first, and their first failure is returned without looking at
            // result IDs.
            if (setTaskAndResultIdsRequest.TaskIdLabelsAndValues != null)
            {
                string validationMessageTaskIdValues = ValidateTaskIdValues(weighingMethod, setTaskAndResultIdsRequest.TaskIdLabelsAndValues);

                if (!string.IsNullOrEmpty(validationMessageTaskIdValues))
                {
                    return validationMessageTaskIdValues;
                }
            }

            // The result-ID outcome is returned directly, whether it is empty or a message.
            if (setTaskAndResultIdsRequest.ResultIdLabelsAndValues != null)
            {
                string validationMessageResultIdValues = ValidateResultIdValues(weighingMethod, setTaskAndResultIdsRequest.ResultIdLabelsAndValues);
                return validationMessageResultIdValues;
            }

            // Both arrays null means nothing needs checking, so validation passes.
            return string.Empty;
        }

        /// <summary>
        /// Checks whether the command execution is allowed.
        /// </summary>
        /// <param name="weighingMethod">The weighing method.</param>
        /// <returns>The validation message.</returns>
        private string CommandExecutionAllowed(IWeighingMethod weighingMethod)
        {
            // Permission is checked before the lock state, so a user without the ConfigureMethods
            // right gets that message even when the method is also locked.
            if (!_permissionService.IsPermitted(Operation.ConfigureMethods))
            {
                return WebServiceValidationResources.CurrentUserDoesNotHavePermissionToConfigureMethods;
            }

            // The message is formatted in the current culture with the method's name.
            if (weighingMethod.Locked)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, WebServiceValidationResources.CommandExcutionFailedMethodIsLocked, weighingMethod.MethodName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the task id values.
        /// </summary>
        /// <param name="weighingMethod">The weighing method.</param>
        /// <param name="taskIdLabelsAndValues">The task id labels and values.</param>
        /// <returns>The validation response.</returns>
        private static string ValidateTaskIdValues(IWeighingMethod weighingMethod, LabelAndValue[] taskIdLabelsAndValues)
        {
            // Stays empty when the array is empty or holds no task-ID entries.
            string validationMessage = string.Empty;

            // Each entry is matched against all three task IDs. Result-ID entries fall through
            // unchecked, and the loop stops at the first non-empty message.
            foreach (LabelAndValue taskIdLabelAndValue in taskIdLabelsAndValues)
            {
                if (taskIdLabelAndValue.Id == LabelFieldId.TaskId1)
                {
                    // Position 1 is checked against the method's activated task-ID count and the
                    // mode of task ID 1. The lambda's message is passed through
                    // WebServiceValidation.Validate under the TaskIdValue parameter name.
                    validationMessage = WebServiceValidation.Validate(TaskIdValueValidationParameterName, () => ValidateTaskIdValue(ValueOneId, weighingMethod.TaskIdCount, weighingMethod.TaskIdMode1, taskIdLabelAndValue.Value));

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        break;
                    }
                }

                // Same check for position 2, using the mode of task ID 2.
                if (taskIdLabelAndValue.Id == LabelFieldId.TaskId2)
                {
                    validationMessage = WebServiceValidation.Validate(TaskIdValueValidationParameterName, () => ValidateTaskIdValue(ValueTwoId, weighingMethod.TaskIdCount, weighingMethod.TaskIdMode2, taskIdLabelAndValue.Value));

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        break;
                    }
                }

                // Same check for position 3, using the mode of task ID 3.
                if (taskIdLabelAndValue.Id == LabelFieldId.TaskId3)
                {
                    validationMessage = WebServiceValidation.Validate(TaskIdValueValidationParameterName, () => ValidateTaskIdValue(ValueThreeId, weighingMethod.TaskIdCount, weighingMethod.TaskIdMode3, taskIdLabelAndValue.Value));

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        break;
                    }
                }
            }

            return validationMessage;
        }

        /// <summary>
        /// Validates the result id values.
        /// </summary>
        /// <param name="weighingMethod">The weighing method.</param>
        /// <param name="resultIdLabelsAndValues">The result id labels and values.</param>
        /// <returns>The validation response.</returns>
        private static string ValidateResultIdValues(IWeighingMethod weighingMethod, LabelAndValue[] resultIdLabelsAndValues)
        {
            // Mirrors the task-ID validation, using the method's result-ID count and modes.
            string validationMessage = string.Empty;

            // Task-ID entries in this array are skipped, and the first failing result ID ends the
            // loop.
            foreach (LabelAndValue resultIdLabelAndValue in resultIdLabelsAndValues)
            {
                if (resultIdLabelAndValue.Id == LabelFieldId.ResultId1)
                {
                    // Position 1 is checked against ResultIdCount and ResultIdMode1, reported
                    // under the ResultIdValue parameter name.
                    validationMessage = WebServiceValidation.Validate(ResultIdValueValidationParameterName, () => ValidateResultIdValue(ValueOneId, weighingMethod.ResultIdCount, weighingMethod.ResultIdMode1, resultIdLabelAndValue.Value));

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        break;
                    }
                }

                if (resultIdLabelAndValue.Id == LabelFieldId.ResultId2)
                {
                    validationMessage = WebServiceValidation.Validate(ResultIdValueValidationParameterName, () => ValidateResultIdValue(ValueTwoId, weighingMethod.ResultIdCount, weighingMethod.ResultIdMode2, resultIdLabelAndValue.Value));

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        break;
                    }
                }

                if (resultIdLabelAndValue.Id == LabelFieldId.ResultId3)
                {
                    validationMessage = WebServiceValidation.Validate(ResultIdValueValidationParameterName, () => ValidateResultIdValue(ValueThreeId, weighingMethod.ResultIdCount, weighingMethod.ResultIdMode3, resultIdLabelAndValue.Value));

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        break;
                    }
                }
            }

            return validationMessage;
        }

        /// <summary>
        /// Sets the result id values on current item.
        /// </summary>
        /// <param name="currentItem">The current item.</param>
        /// <param name="resultIdLabelsAndValues">The result id labels and values.</param>
        private static void SetResultIdValuesOnCurrentItem(IWeighingResultItem currentItem, LabelAndValue[] resultIdLabelsAndValues)
        {
            // A request without result IDs leaves the item untouched.
            if (resultIdLabelsAndValues == null)
            {
                return;
            }

            foreach (LabelAndValue resultIdLabelAndValue in resultIdLabelsAndValues)
            {
                // Task-ID kinds are accepted but ignored here. Any ID outside the six known kinds
                // throws instead of being skipped.
                switch (resultIdLabelAndValue.Id)
                {
                    case LabelFieldId.TaskId1:
                        break;
                    case LabelFieldId.TaskId2:
                        break;
                    case LabelFieldId.TaskId3:
                        break;
                    case LabelFieldId.ResultId1:
                        // Only null keeps the old value; an empty string replaces it and so clears
                        // the value.
                        currentItem.ResultIdValue1 = resultIdLabelAndValue.Value ?? currentItem.ResultIdValue1;
                        break;
                    case LabelFieldId.ResultId2:
                        currentItem.ResultIdValue2 = resultIdLabelAndValue.Value ?? currentItem.ResultIdValue2;
                        break;
                    case LabelFieldId.ResultId3:
                        currentItem.ResultIdValue3 = resultIdLabelAndValue.Value ?? currentItem.ResultIdValue3;
                        break;
                    default:
                        // Reached only for an ID that is neither a task ID nor a result ID; the
                        // exception escapes Execute after the item may already have been changed.
                        throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "resultIdLabelAndValue.Id: {0}", resultIdLabelAndValue.Id));
                }
            }
        }

        /// <summary>
        /// Sets the task id values on current task.
        /// </summary>
        /// <param name="currentWeighingTask">The current weighing task.</param>
        /// <param name="taskIdLabelsAndValues">The task id labels and values.</param>
        private static void SetTaskIdValuesOnCurrentTask(IWeighingTask currentWeighingTask, LabelAndValue[] taskIdLabelsAndValues)
        {
            // A request without task IDs leaves the task untouched.
            if (taskIdLabelsAndValues == null)
            {
                return;
            }

            foreach (LabelAndValue taskIdLabelAndValue in taskIdLabelsAndValues)
            {
                // Result-ID kinds are ignored here, since their values were already written to the
                // item.
                switch (taskIdLabelAndValue.Id)
                {
                    case LabelFieldId.ResultId1:
                        break;
                    case LabelFieldId.ResultId2:
                        break;
                    case LabelFieldId.ResultId3:
                        break;
                    case LabelFieldId.TaskId1:
                        // As with result IDs, a null Value keeps the current task-ID value, while
                        // an empty string overwrites it.
                        currentWeighingTask.TaskIdValue1 = taskIdLabelAndValue.Value ?? currentWeighingTask.TaskIdValue1;
                        break;
                    case LabelFieldId.TaskId2:
                        currentWeighingTask.TaskIdValue2 = taskIdLabelAndValue.Value ?? currentWeighingTask.TaskIdValue2;
                        break;
                    case LabelFieldId.TaskId3:
                        currentWeighingTask.TaskIdValue3 = taskIdLabelAndValue.Value ?? currentWeighingTask.TaskIdValue3;
                        break;
                    default:
                        throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "taskIdLabelAndValue.Id: {0}", taskIdLabelAndValue.Id));
                }
            }
        }

        /// <summary>
        /// Sets the task id and result id labels on weighing method.
        /// </summary>
        /// <param name="weighingMedhot">The weighing medhot.</param>
        /// <param name="taskIdLabelsAndValues">The task id labels and values.</param>
        /// <param name="resultIdLabelsAndValues">The result id labels and values.</param>
        private void SetTaskIdAndResultIdLabelsOnWeighingMethod(IWeighingMethod weighingMedhot, LabelAndValue[] taskIdLabelsAndValues, LabelAndValue[] resultIdLabelsAndValues)
        {
            // All label changes go to the object StartEdit returns. That object is what
            // SaveChanges persists at the end.
            IWeighingMethod editableWeighingMedhot = _weighingMethodService.StartEdit(weighingMedhot);

            // For interval-weighing methods the result-ID labels are not changed, although
            // result-ID values may still have been set on the item.
            if (resultIdLabelsAndValues != null && editableWeighingMedhot.MethodType != MethodType.IntervalWeighing)
            {
                foreach (LabelAndValue resultLabelAndValue in resultIdLabelsAndValues)
                {
                    switch (resultLabelAndValue.Id)
                    {
                        case LabelFieldId.TaskId1:
                            break;
                        case LabelFieldId.TaskId2:
                            break;
                        case LabelFieldId.TaskId3:
                            break;
                        case LabelFieldId.ResultId1:
                            // A null Label keeps the existing name, so a client can send only a
                            // value without renaming the ID.
                            editableWeighingMedhot.ResultIdName1 = resultLabelAndValue.Label ?? editableWeighingMedhot.ResultIdName1;
                            break;
                        case LabelFieldId.ResultId2:
                            editableWeighingMedhot.ResultIdName2 = resultLabelAndValue.Label ?? editableWeighingMedhot.ResultIdName2;
                            break;
                        case LabelFieldId.ResultId3:
                            editableWeighingMedhot.ResultIdName3 = resultLabelAndValue.Label ?? editableWeighingMedhot.ResultIdName3;
                            break;
                        default:
                            throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "resultLabelAndValue.Id: {0}", resultLabelAndValue.Id));
                    }
                }   
            }
            
            // Task-ID labels are written for every method type.
            if (taskIdLabelsAndValues != null)
            {
                foreach (LabelAndValue taskIdLabelAndValue in taskIdLabelsAndValues)
                {
                    switch (taskIdLabelAndValue.Id)
                    {
                        case LabelFieldId.ResultId1:
                            break;
                        case LabelFieldId.ResultId2:
                            break;
                        case LabelFieldId.ResultId3:
                            break;
                        case LabelFieldId.TaskId1:
                            // As with result labels, a null Label leaves TaskIdName1 unchanged.
                            editableWeighingMedhot.TaskIdName1 = taskIdLabelAndValue.Label ?? editableWeighingMedhot.TaskIdName1;
                            break;
                        case LabelFieldId.TaskId2:
                            editableWeighingMedhot.TaskIdName2 = taskIdLabelAndValue.Label ?? editableWeighingMedhot.TaskIdName2;
                            break;
                        case LabelFieldId.TaskId3:
                            editableWeighingMedhot.TaskIdName3 = taskIdLabelAndValue.Label ?? editableWeighingMedhot.TaskIdName3;
                            break;
                        default:
                            throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "taskIdLabelAndValue.Id: {0}", taskIdLabelAndValue.Id));
                    }
                }
            }  

            // SaveChanges runs even when both arrays are null or nothing changed, so every
            // successful request saves the method once.
            _weighingMethodService.SaveChanges(new[] { editableWeighingMedhot });
        }

        /// <summary>
        /// Validates the result identifier value.
        /// </summary>
        /// <param name="resultId">The result identifier.</param>
        /// <param name="activatedResultIdsCount">The activated result ids count.</param>
        /// <param name="suffixMode">The suffix mode.</param>
        /// <param name="value">The value.</param>
        /// <returns>The validation message.</returns>
        public static string ValidateResultIdValue(int resultId, int activatedResultIdsCount, IdentifierSuffix suffixMode, string value)
        {
            // The first failing check wins. For example, resultId 3 with ResultIdCount 2 and value
            // "A" fails here with the not-activated message for ID 3.
            string validationResponseIdNotActivated = ValidateIdInactivity(resultId, activatedResultIdsCount, value);

            if (!string.IsNullOrEmpty(validationResponseIdNotActivated))
            {
                return validationResponseIdNotActivated;
            }

            // For result IDs, the Counter suffix mode marks an ID as automatic, so a non-empty
            // value for such an ID is refused.
            string validationResponseManuallyChangeable = ValidateIdManuallyChangeable(suffixMode, IdentifierSuffix.Counter, value, resultId);

            if (!string.IsNullOrEmpty(validationResponseManuallyChangeable))
            {
                return validationResponseManuallyChangeable;
            }

            // Only reached when the position is active or the value is empty, and the ID is not
            // automatic. The general identifier rules then decide.
            string validationResponseValidateIdentifierValue = BusinessLogic.Helpers.ValidationHelper.ValidateIdentifierValue(value);

            return validationResponseValidateIdentifierValue;
        }

        /// <summary>
        /// Validates the task identifier value.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="activatedTaskIdsCount">The activated task ids count.</param>
        /// <param name="suffixMode">The suffix mode.</param>
        /// <param name="value">The value.</param>
        /// <returns>The validation message.</returns>
        public static string ValidateTaskIdValue(int taskId, int activatedTaskIdsCount, IdentifierSuffix suffixMode, string value)
        {
            // Same sequence as for result IDs, using the activated task-ID count.
            string validationResponseIdNotActivated = ValidateIdInactivity(taskId, activatedTaskIdsCount, value);

            if (!string.IsNullOrEmpty(validationResponseIdNotActivated))
            {
                return validationResponseIdNotActivated;
            }

            // For task IDs, the Timestamp suffix mode marks an ID as automatic, unlike Counter for
            // result IDs.
            string validationMessageManuallyChangeable = ValidateIdManuallyChangeable(suffixMode, IdentifierSuffix.Timestamp, value, taskId);

            if (!string.IsNullOrEmpty(validationMessageManuallyChangeable))
            {
                return validationMessageManuallyChangeable;
            }

            string validationResponseValidateIdentifierValue = BusinessLogic.Helpers.ValidationHelper.ValidateIdentifierValue(value);

            return validationResponseValidateIdentifierValue;
        }

        /// <summary>
        /// Validates the identifier inactivity.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="activatedIdsCount">The activated ids count.</param>
        /// <param name="value">The value.</param>
        /// <returns>The validation message.</returns>
        private static string ValidateIdInactivity(int id, int activatedIdsCount, string value)
        {
            // Positions above the activated count accept only an empty or null value. For example,
            // id 2 with count 1: value "X" fails, while "" passes.
            if (id > activatedIdsCount && !string.IsNullOrEmpty(value))
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, WebServiceValidationResources.ValidationMethodSettingsIdNotActivated, id);
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the manually changeable.
        /// </summary>
        /// <param name="currentSuffixMode">The current suffix mode.</param>
        /// <param name="expectedSuffixMode">The expected suffix mode.</param>
        /// <param name="value">The value.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>The validation message.</returns>
        private static string ValidateIdManuallyChangeable(IdentifierSuffix currentSuffixMode, IdentifierSuffix expectedSuffixMode, string value, int id)
        {
            // An empty or null value always passes, even for an automatic ID. The message names
            // the ID position.
            if (currentSuffixMode == expectedSuffixMode && !string.IsNullOrEmpty(value))
            {
                 return string.Format(System.Globalization.CultureInfo.InvariantCulture, WebServiceValidationResources.ValidationMethodSettingsAutomaticIdNotManallyChangeable, id);
            }

            return string.Empty;
        }
    }
}
