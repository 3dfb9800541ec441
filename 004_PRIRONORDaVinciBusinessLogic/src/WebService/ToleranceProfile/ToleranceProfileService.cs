/*
 * Exposes the tolerance-profile web-service operations by building a command for each call and
 * running it synchronously through the command execution facade. The class holds every dependency
 * the commands need and gives each command only its share: listing uses the profile service,
 * reading the active profile uses the weighing task facade, setting it adds method editing and
 * permissions, and settings add the loadcell units. A new command is created for every request, so
 * commands carry nothing from one call to the next.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.WebServiceContracts.Common;

    /// <summary>
    /// The interface implemented here is a different type from the quality-management
    /// IToleranceProfileService it wraps, which is why that one is written with its full namespace
    /// wherever it appears.
    /// </summary>
    internal class ToleranceProfileService : IToleranceProfileService
    {
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        private readonly PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IToleranceProfileService _toleranceProfileService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IWeighingMethodService _weighingMethodService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IPermissionService _permissionService;

        /// <summary>
        /// All six dependencies are null-checked here, so the operations below can hand them to
        /// commands without checks.
        /// </summary>
        public ToleranceProfileService(ICommandExecutionFacade commandExecutionFacade,
            PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IToleranceProfileService toleranceProfileService, 
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade, 
            IWeighingMethodService weighingMethodService,
            ILoadcellSettings loadcellSettings,
            IPermissionService permissionService)
        {
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskServiceFacade");
            _weighingMethodService = ParameterHelper.ThrowIfNull(weighingMethodService, "weighingMethodService");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
        }

        public GetListOfProfilesResponse GetListOfProfiles(GetListOfProfilesRequest getListOfProfilesRequest)
        {
            var getListOfProfilesCmd = new GetListOfProfilesCommand(_toleranceProfileService);
            // ExecuteSync runs the command with the request and returns its response; the other
            // three operations follow the same pattern with their own command and types.
            var response = _commandExecutionFacade.ExecuteSync<GetListOfProfilesRequest, GetListOfProfilesResponse>(getListOfProfilesCmd, getListOfProfilesRequest);
            return response;
        }

        public GetActiveProfileResponse GetActiveProfile(GetActiveProfileRequest getActiveProfileRequest)
        {
            var getActiveProfileCmd = new GetActiveProfileCommand(_weighingTaskApplicationFacade);
            var response = _commandExecutionFacade.ExecuteSync< GetActiveProfileRequest, GetActiveProfileResponse>(getActiveProfileCmd, getActiveProfileRequest);
            return response;
        }

        public SetActiveProfileResponse SetActiveProfile(SetActiveProfileRequest setActiveProfileRequest)
        {
            // The permission service goes to the command so the command decides whether the
            // current user may change the profile.
            var setActiveProfileCmd = new SetActiveProfileCommand(_toleranceProfileService, _weighingTaskApplicationFacade, _weighingMethodService, _permissionService);
            var response = _commandExecutionFacade.ExecuteSync<SetActiveProfileRequest, SetActiveProfileResponse>(setActiveProfileCmd, setActiveProfileRequest);
            return response;
        }

        public GetSettingsResponse GetSettings(GetSettingsRequest getSettingsRequest)
        {
            var getSettingsCmd = new GetSettingsCommand(_toleranceProfileService,_loadcellSettings);
            var response = _commandExecutionFacade.ExecuteSync<GetSettingsRequest, GetSettingsResponse>(getSettingsCmd, getSettingsRequest);
            return response;
        }
    }
}
