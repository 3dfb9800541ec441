/*
 * Web service command that lists the translated names of all tolerance profiles known to the
 * tolerance profile service, in the order the service enumerates them.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
using PRIRONOR.Spectra.BaseFramework;
using System.Linq;
using IToleranceProfileService = PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IToleranceProfileService;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile
{
    internal class GetListOfProfilesCommand : SyncCommand<GetListOfProfilesRequest, GetListOfProfilesResponse>
    {
        private readonly IToleranceProfileService _toleranceProfileService;

        public GetListOfProfilesCommand(IToleranceProfileService toleranceProfileService)
        {
            _toleranceProfileService = toleranceProfileService.ThrowIfNull("toleranceProfileService");
        }

        public override GetListOfProfilesResponse Execute(GetListOfProfilesRequest request)
        {
            // Unlike the active-profile command, this read takes no service lock. If the service
            // has no profiles, the result is an empty array rather than null.
            string[] profileNames = _toleranceProfileService.ToleranceProfiles.Select(toleranceProfile => LocalizationHelper.Translate(toleranceProfile.Name)).ToArray();

            // The outcome is always Success, even when the list is empty.
            GetListOfProfilesResponse response = new GetListOfProfilesResponse
            {
                ToleranceProfileNames = profileNames,
                Outcome = Outcome.Success
            };

            return response;
        }
    }
}
