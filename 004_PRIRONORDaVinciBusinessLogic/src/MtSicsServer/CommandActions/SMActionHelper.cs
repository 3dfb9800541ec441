/*
 * Decides whether each SM command may run, judged from the facade's activation state and the
 * current task's method. Each check fetches the method once through GetMethod and combines
 * activation with IsDynamicWeighingAvailable. SM1 and SM2 then split on the automatic result
 * trigger, so for a given method at most one of them can pass, while SM3 reuses the SM2 rule
 * unchanged.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;

    internal static class SmActionHelper
    {
        public static bool Sm0CanBeExecuted(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            IGeneralWeighingMethod method = GetMethod(weighingTaskApplicationFacade);

            // SM0 has no trigger condition, so any activated general weighing method in
            // time-interval capture mode passes.
            return weighingTaskApplicationFacade.IsActivated && IsDynamicWeighingAvailable(method);
        }

        public static bool Sm1CanBeExecuted(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IBasicRemoteWeighingService weighingService)
        {
            IGeneralWeighingMethod method = GetMethod(weighingTaskApplicationFacade);

            // Also requires the weighing service to offer mean-value results and the trigger to be
            // None; with a null method IsDynamicWeighingAvailable is already false, so the trigger
            // check is never reached.
            return weighingService.IsCreateMeanValueResultAvailable
                   && weighingTaskApplicationFacade.IsActivated
                   && IsDynamicWeighingAvailable(method)
                   && IsAutomaticTriggerNone(method);
        }

        public static bool Sm2CanBeExecuted(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            IGeneralWeighingMethod method = GetMethod(weighingTaskApplicationFacade);

            // The trigger test is the exact opposite of the one in SM1, so SM1 and SM2 never both
            // return true for the same method.
            return weighingTaskApplicationFacade.IsActivated
                   && IsDynamicWeighingAvailable(method)
                   && IsAutomaticTriggerOtherThanNone(method);
        }

        public static bool Sm3CanBeExecuted(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            // SM3 accepts exactly the conditions SM2 accepts, so changing SM2 changes SM3 as well.
            return Sm2CanBeExecuted(weighingTaskApplicationFacade);
        }

        /// <summary>
        /// The get method.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        /// <returns>
        /// The <see cref="IGeneralWeighingMethod"/>.
        /// </returns>
        private static IGeneralWeighingMethod GetMethod(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            IWeighingTask currentTask = weighingTaskApplicationFacade.CurrentTask;
            // Gives null both when there is no current task and when its method is not a general
            // weighing method; every check treats either case as not executable.
            IGeneralWeighingMethod method = currentTask == null ? null : weighingTaskApplicationFacade.CurrentTask.Method as IGeneralWeighingMethod;
            return method;
        }

        /// <summary>
        /// The is dynamic weighing available.
        /// </summary>
        /// <param name="method">
        /// The method.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsDynamicWeighingAvailable(IGeneralWeighingMethod method)
        {
            // The null test comes first, so the property reads after it are skipped for a missing
            // method.
            return method != null 
                && method.MethodType == MethodType.GeneralWeighing 
                && method.CaptureModeConfiguration.CaptureMode == WeighingCaptureMode.TimeInterval;
        }

        /// <summary>
        /// The is automatic trigger none.
        /// </summary>
        /// <param name="method">
        /// The method.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsAutomaticTriggerNone(IGeneralWeighingMethod method)
        {
            // A null method yields false here and in the opposite check, so without a method
            // neither trigger condition holds.
            return method != null && method.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.None;
        }

        /// <summary>
        /// The is automatic trigger other than none.
        /// </summary>
        /// <param name="method">
        /// The method.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsAutomaticTriggerOtherThanNone(IGeneralWeighingMethod method)
        {
            return method != null && method.AutomaticResultTriggerConfiguration.AutomaticResultTrigger != AutomaticResultTrigger.None;
        }
    }
}
