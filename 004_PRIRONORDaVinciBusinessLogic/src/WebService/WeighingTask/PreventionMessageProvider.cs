/*
 * Builds the localized error texts shown when starting, finishing or resuming a weighing task is
 * refused. Each overload maps a prevention reason enum value to a resource string and inserts it
 * into a message template. Reasons not listed in a switch raise NotSupportedException naming the
 * value and its enum type, so a newly added enum member fails at runtime until it is mapped here.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    internal class PreventionMessageProvider
    {
        /// <summary>
        /// Start case: the StartingOfTaskNotPossible template receives the method name as argument
        /// 0 and the localized reason as argument 1. The four StartTaskPreventionReason values
        /// handled here are the same four the resume overload handles.
        /// </summary>
        public static string GetPreventionErrorMessage(StartTaskPreventionReason startTaskPreventionReason, string methodName)
        {
            string localizedReason;
            switch (startTaskPreventionReason)
            {
                case StartTaskPreventionReason.TaskServiceIsDeactivated:
                    localizedReason = WebServiceValidationResources.TaskServiceIsNotActivated;
                    break;
                case StartTaskPreventionReason.AnotherTaskIsCompleting:
                    localizedReason = WebServiceValidationResources.OtherTaskIsCompleting;
                    break;
                case StartTaskPreventionReason.OperationCouldNotBeCanceled:
                    localizedReason = WebServiceValidationResources.OperationCouldNotBeCanceled;
                    break;
                case StartTaskPreventionReason.RequiredQuantosModuleNotAvailable:
                    localizedReason = WebServiceValidationResources.QuantosModuleNotAvailable;
                    break;
                default:
                    var invalidEnumText = String.Format(CultureInfo.InvariantCulture, "'{0}' of type '{1}' is not supported.", startTaskPreventionReason, typeof(StartTaskPreventionReason));
                    throw new NotSupportedException(invalidEnumText);
            }
            // InvariantCulture only governs how the arguments are formatted; the language of the
            // text comes from the resource strings themselves.
            var message = String.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.StartingOfTaskNotPossible, methodName, localizedReason);
            return message;
        }

        /// <summary>
        /// Finish case: the caller supplies the template itself, and the localized reason fills its
        /// argument 0. Only AnotherTaskIsCompleting is mapped, so every other finish reason throws
        /// NotSupportedException.
        /// </summary>
        public static string GetPreventionErrorMessage(FinishTaskPreventionReason finishTaskPreventionReason, string contextExplainingMessage)
        {
            string localizedReason;
            switch (finishTaskPreventionReason)
            {
                case FinishTaskPreventionReason.AnotherTaskIsCompleting:
                    localizedReason = WebServiceValidationResources.OtherTaskIsCompleting;
                    break;
                default:
                    var invalidEnumText = String.Format(CultureInfo.InvariantCulture, "'{0}' of type '{1}' is not supported.", finishTaskPreventionReason, typeof(FinishTaskPreventionReason));
                    throw new NotSupportedException(invalidEnumText);
            }
            var message = String.Format(CultureInfo.InvariantCulture, contextExplainingMessage, localizedReason);
            return message;
        }

        /// <summary>
        /// Resume case: despite its parameter name it takes a StartTaskPreventionReason, and the
        /// ResumingOfTaskNotPossible template gets only the localized reason as argument 0, with no
        /// method name.
        /// </summary>
        public static string GetPreventionErrorMessage(StartTaskPreventionReason continueTaskPreventionReason)
        {
            string localizedReason;
            switch (continueTaskPreventionReason)
            {
                case StartTaskPreventionReason.AnotherTaskIsCompleting:
                    localizedReason = WebServiceValidationResources.OtherTaskIsCompleting;
                    break;
                case StartTaskPreventionReason.RequiredQuantosModuleNotAvailable:
                    localizedReason = WebServiceValidationResources.QuantosModuleNotAvailable;
                    break;
                case StartTaskPreventionReason.TaskServiceIsDeactivated:
                    localizedReason = WebServiceValidationResources.TaskServiceIsNotActivated;
                    break;
                case StartTaskPreventionReason.OperationCouldNotBeCanceled:
                    localizedReason = WebServiceValidationResources.OperationCouldNotBeCanceled;
                    break;
                default:
                    var invalidEnumText = String.Format(CultureInfo.InvariantCulture, "'{0}' of type '{1}' is not supported.", continueTaskPreventionReason, typeof(StartTaskPreventionReason));
                    throw new NotSupportedException(invalidEnumText);
            }
            var message = String.Format(CultureInfo.InvariantCulture, WebServiceValidationResources.ResumingOfTaskNotPossible, localizedReason);
            return message;
        }
    }
}
