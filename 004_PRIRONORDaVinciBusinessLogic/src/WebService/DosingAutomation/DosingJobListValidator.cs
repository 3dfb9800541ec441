/*
 * Checks a request to run a list of dosing jobs before it is started, returning null when it
 * passes or an error response when it fails. ValidateDosingJobList works in three stages in order:
 * task and hardware preconditions, then list-level checks, then per-job checks. The first two
 * stages stop at the first failure. The per-job stage collects every failing check of every job
 * into JobErrors. Checks are produced lazily as Func<string> sequences, so each check runs only
 * after the ones before it have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    /// <summary>
    /// Encapsulates functionality to validate a list of dosing jobs.
    /// </summary>
    public class DosingJobListValidator : IDosingJobListValidator
    {
        /// <summary>
        /// Services queried while checking the task, substance names and hardware; all four are set
        /// once in the constructor and never replaced.
        /// </summary>
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly ISampleChangerService _sampleChangerService;

        /// <summary>
        /// Constructs the validator instance.
        /// </summary>
        public DosingJobListValidator(
            IDosingHeadDataValidator dosingHeadDataValidator,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IDosingModuleService dosingModuleService,
            ISampleChangerService sampleChangerService)
        {
            // ThrowIfNull rejects a missing dependency at construction, so the validation methods
            // never have to null-check these fields.
            _dosingHeadDataValidator = dosingHeadDataValidator.ThrowIfNull("dosingHeadDataValidator");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _dosingModuleService = dosingModuleService.ThrowIfNull("dosingModuleService");
            _sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");
        }

        /// <summary>
        /// Validates the given list of dosing jobs.
        /// </summary>
        /// <param name="dosingJobList">List of dosing jobs to validate</param>
        /// <returns>Returns a <see cref="StartExecuteDosingJobListAsyncResponse"/> instance with error
        /// message property set, if any errors occurred OR null if there are no validation errors.</returns>
        public StartExecuteDosingJobListAsyncResponse ValidateDosingJobList(DosingJob[] dosingJobList)
        {
            // The 'as' cast yields null when no task is active or the active task is not an
            // automated dosing task; CheckPreconditions reports both cases as NoDosingTask.
            var automatedDosingTask = _weighingTaskApplicationFacade.CurrentTask as IAutomatedDosingTask;

            // check preconditions
            var automatedDosingError = CheckPreconditions(automatedDosingTask);
            if (automatedDosingError != null)
            {
                // A precondition failure is reported through the enum overload, so the response
                // carries a StartDosingJobListError code rather than a message.
                return CreateErrorResponse(automatedDosingError.Value);
            }

            // validate job list
            foreach (var jobListValidationFunction in JobListValidationList(dosingJobList))
            {
                // The list checks run in sequence and the first error returns at once; this order
                // keeps the Count check from running on a null list.
                var error = jobListValidationFunction();
                if (!string.IsNullOrEmpty(error))
                {
                    return CreateErrorResponse(error);
                }
            }

            // validate jobs in list
            var errors = ValidateDosingJobs(dosingJobList, automatedDosingTask).ToList();
            if (errors.Any())
            {
                // A generic message marks the response as failed, while the specific problems
                // travel in JobErrors, one entry per failed check.
                var response = CreateErrorResponse(WebServiceValidationResources.DosingJobListValidationError);
                response.JobErrors = errors.ToArray();
                return response;
            }

            // Null means every stage passed and the job list may be started.
            return null;
        }

        /// <summary>
        /// Validates the given vial name.
        /// </summary>
        /// <param name="vialName">Vial name</param>
        /// <returns>Returns an error string instance with a descriptive message or null if the value is valid.</returns>
        public string ValidateVialName(string vialName)
        {
            // The alphanumeric check runs first and its error wins; only a name that passes it
            // reaches the length check.
            string error = WebServiceValidation.Validate("VialName", () =>
                                                                     ValidationHelper.ValidateAlphanumericText(vialName));
            if (!string.IsNullOrEmpty(error))
            {
                return error;
            }

            // Length must be 1 to 32 characters, so a 40-character alphanumeric name passes the
            // first check but fails here.
            return WebServiceValidation.Validate("VialName", 
                                                  () => ValidationHelper.ValidateTextLength(vialName, 1, 32));
        }

        /// <summary>
        /// Yields one DosingJobError per failed check, in job order and then in check order. A job
        /// can therefore appear several times, for example once for a null substance name and once
        /// for its tolerances.
        /// </summary>
        private IEnumerable<DosingJobError> ValidateDosingJobs(IEnumerable<DosingJob> dosingJobList,
                                                               IWeighingTaskWithResults currentTask)
        {
            foreach (var dosingJob in dosingJobList)
            {
                foreach (var validationFunction in JobValidationList(dosingJob, currentTask))
                {
                    var error = validationFunction();
                    if (!string.IsNullOrEmpty(error))
                    {
                        yield return new DosingJobError()
                                         {
                                             DosingJob = dosingJob,
                                             Error = error
                                         };
                    }
                }
            }
        }

        /// <summary>
        /// The null check is yielded before the count check. Because the caller stops at the first
        /// error, Count is only read on a list that is not null.
        /// </summary>
        private static IEnumerable<Func<string>> JobListValidationList(ICollection<DosingJob> dosingJobList)
        {
            yield return () => WebServiceValidation.Validate("DosingJobList",
                                                                    () =>
                                                                    ValidationHelper.ValidateNotNull(
                                                                        dosingJobList));
            // The list must hold between 1 and 100 jobs.
            yield return () => WebServiceValidation.Validate("DosingJobList",
                                                                    () =>
                                                                    ValidationHelper.ValidateIntegerValue(
                                                                        dosingJobList.Count, 1, 100));
        }

        /// <summary>
        /// Builds the per-job checks as closures over dosingJob and currentTask; unlike the list
        /// checks, the caller runs every one of them.
        /// </summary>
        private IEnumerable<Func<string>> JobValidationList(DosingJob dosingJob, IWeighingTaskWithResults currentTask)
        {
            // vial name
            yield return () => WebServiceValidation.Validate("VialName",
                                                             () => ValidationHelper.ValidateNotNull(
                                                                 dosingJob.VialName));
            // For a null vial name, only the not-null error is reported and the format and length
            // checks are not added.
            if (dosingJob.VialName != null)
            {
                yield return () => ValidateVialName(dosingJob.VialName);
            }

            // substance name
            yield return () => WebServiceValidation.Validate("SubstanceName",
                                                             () =>
                                                             ValidationHelper.ValidateNotNull(
                                                                 dosingJob.SubstanceName));
            // This check is yielded even when the substance name is null, so its result for null
            // depends on the dosing head data validator.
            yield return () => WebServiceValidation.Validate("SubstanceName",
                                                             () =>
                                                             _dosingHeadDataValidator.ValidateSubstanceName(
                                                                 dosingJob.SubstanceName));

            // target value and tolerances
            var targetValueAndTolerancesValidator = new TargetValueAndTolerancesValidator();
            // A new validator is created for each job. It checks the target weight and both
            // tolerances against the task's target units, the method's tolerance units and its
            // custom unit definition. currentTask is not null here because CheckPreconditions
            // rejected a missing task earlier.
            yield return () => targetValueAndTolerancesValidator.ValidateTargetValueAndTolerances(dosingJob.TargetWeight,
                                                                                                  dosingJob.LowerTolerance,
                                                                                                  dosingJob.UpperTolerance,
                                                                                                  currentTask.AvailableTargetUnits,
                                                                                                  currentTask.Method.
                                                                                                      AvailableToleranceUnits,
                                                                                                  currentTask.Method.
                                                                                                      CurrentCustomUnitDefinition);
        }

        /// <summary>
        /// Returns the first failed precondition in this order: no automated dosing task, locked
        /// method, dosing position, fine adjustment, hardware. Returns null when all of them pass.
        /// </summary>
        private StartDosingJobListError? CheckPreconditions(IAutomatedDosingTask currentTask)
        {
            if (currentTask == null)
            {
                return StartDosingJobListError.NoDosingTask;
            }

            if (currentTask.Method.Locked)
            {
                return StartDosingJobListError.MethodLocked;
            }

            bool isFineAdjustmentEnabled;
            bool isVialDetectEnabled;
            bool dosingPositionSet;
            bool vialDetectPositionOffsetSet;

            // The four values are read together under the shared service lock. The position
            // validators below then work on these copies after the lock is released.
            using (new LockScope(ServiceLock.Instance))
            {
                isFineAdjustmentEnabled = ((IAutomatedDosingMethod)currentTask.Method).DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled;
                isVialDetectEnabled = ((IAutomatedDosingMethod)currentTask.Method).DosingPositionConfiguration.IsVialDetectEnabled;
                dosingPositionSet = currentTask.DosingPosition != null;
                vialDetectPositionOffsetSet = currentTask.VialDetectPositionOffset != null;
            }

            IEnumerable<DosingWorkflowValidationError> validationErrors;

            validationErrors = DosingDataValidator.ValidateDosingPosition(dosingPositionSet, isVialDetectEnabled);
            // A null or empty result from the validator counts as a pass.
            if (validationErrors != null && validationErrors.Any())
            {
                return StartDosingJobListError.DosingPositionNotDefined;
            }

            // The fine adjustment check takes the vial-detect offset state together with both
            // vial-detect flags, so its outcome depends on how the method is configured.
            validationErrors = DosingDataValidator.ValidateFineAdjustment(vialDetectPositionOffsetSet,
                                                                          isFineAdjustmentEnabled,
                                                                          isVialDetectEnabled);

            if (validationErrors != null && validationErrors.Any())
            {
                return StartDosingJobListError.VialDetectPositionUndefined;
            }

			// check necessary hardware
            if (_dosingModuleService.ModuleType != DosingModuleType.Q3 ||
                _sampleChangerService.IsSampleChangerAvailable)
            {
                // Only a Q3 dosing module with no sample changer passes; for example, a Q3 setup
                // with a sample changer present is rejected here.
                return StartDosingJobListError.HardwareNotSupportedByDosingAutomationService;
            }

            return null;
        }

        /// <summary>
        /// Used for list and job validation failures; it sets ErrorMessage and leaves
        /// StartDosingJobListError at its default.
        /// </summary>
        private static StartExecuteDosingJobListAsyncResponse CreateErrorResponse(string errorMessage)
        {
            return new StartExecuteDosingJobListAsyncResponse
                       {
                           Outcome = Outcome.Error,
                           ErrorMessage = errorMessage
                       };
        }

        /// <summary>
        /// Used for precondition failures; it sets the error code and leaves ErrorMessage unset.
        /// </summary>
        private static StartExecuteDosingJobListAsyncResponse CreateErrorResponse(StartDosingJobListError error)
        {
            return new StartExecuteDosingJobListAsyncResponse
                       {
                           Outcome = Outcome.Error,
                           StartDosingJobListError = error
                       };
        }
    }
}
