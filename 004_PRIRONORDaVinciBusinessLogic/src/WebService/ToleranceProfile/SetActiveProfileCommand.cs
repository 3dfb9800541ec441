/*
 * Switches the current weighing task's method to a named tolerance profile for a web-service
 * client. Execute checks in turn that a name was given, that it matches a profile by translated
 * name, and that the current user may configure methods; each failure returns an Error response
 * and leaves the method unchanged. Only after all three pass does SetToleranceProfile edit and
 * save the method under the shared service lock.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile
{
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.Base.Localization;

    internal class SetActiveProfileCommand : SyncCommand<SetActiveProfileRequest, SetActiveProfileResponse>
    {
        private readonly PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IToleranceProfileService _toleranceProfileService;
        /// <summary>
        /// Supplies the current task, whose method is the one that gets the new profile.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        /// <summary>
        /// StartEdit and SaveChanges on this service carry the profile change into the method.
        /// </summary>
        private readonly IWeighingMethodService _weighingMethodService;
        private readonly IPermissionService _permissionService;
        
        public SetActiveProfileCommand(PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IToleranceProfileService toleranceProfileService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IWeighingMethodService weighingMethodService, IPermissionService permissionService)
        {
            _toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _weighingMethodService = ParameterHelper.ThrowIfNull(weighingMethodService, "weighingMethodService");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
        }

        public override SetActiveProfileResponse Execute(SetActiveProfileRequest request)
        {
            string toleranceProfileName = request.ToleranceProfileName;
            string errorMessage = WebServiceValidation.Validate("ToleranceProfileName", () =>
                ValidationHelper.ValidateMandatoryInput(toleranceProfileName));

            if (null != errorMessage)
            {
                return SyncCommand<SetActiveProfileRequest, SetActiveProfileResponse>.CreateErrorResponse(errorMessage);
            }
            
            // Same lookup as in GetSettingsCommand: translated, case-sensitive name, and
            // SingleOrDefault throws if two profiles share a translation.
            var requestedToleranceProfile = _toleranceProfileService.ToleranceProfiles.SingleOrDefault(profile => LocalizationHelper.Translate(profile.Name).Equals(toleranceProfileName));

            if (null == requestedToleranceProfile)
            {
                errorMessage = WebServiceValidation.GetFormatedParameterError("ToleranceProfileName", WebServiceValidationResources.ToleranceProfileDoesNotExist, toleranceProfileName);
                return SyncCommand<SetActiveProfileRequest, SetActiveProfileResponse>.CreateErrorResponse(errorMessage);
            }

            // Checked after the lookup, so an unknown name is reported as missing even to a user
            // without ConfigureMethods permission.
            if (!_permissionService.IsPermitted(Operation.ConfigureMethods))
            {
                errorMessage = WebServiceValidationResources.CurrentUserDoesNotHavePermissionToConfigureMethods;
                return SyncCommand<SetActiveProfileRequest, SetActiveProfileResponse>.CreateErrorResponse(errorMessage);
            }
            
            this.SetToleranceProfile(requestedToleranceProfile);
            
            var response = new SetActiveProfileResponse();
            response.Outcome = Outcome.Success;
            
            return response;
        }

        /// <summary>
        /// Holds ServiceLock across the whole read, compare and save so other code taking the same
        /// lock cannot change the task or method in between; the using block ends the scope even if
        /// saving throws.
        /// </summary>
        private void SetToleranceProfile(IToleranceProfile toleranceProfile)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                IWeighingMethod weighingMethod = this._weighingTaskApplicationFacade.CurrentTask.Method;

                // Compares untranslated names; when the profile is already active nothing is
                // edited or saved, yet Execute still reports Success.
                if (!weighingMethod.ToleranceProfile.Name.Equals(toleranceProfile.Name))
                {
                    // The profile is assigned to the object returned by StartEdit and takes effect
                    // through SaveChanges, not on the method read from the task.
                    IWeighingMethod editMethod = this._weighingMethodService.StartEdit(weighingMethod);
                    editMethod.ToleranceProfile = toleranceProfile;
                    this._weighingMethodService.SaveChanges(editMethod);
                }
            }
        }
    }
}
