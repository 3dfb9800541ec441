/*
 * Web service command that returns the translated name of the tolerance profile used by the
 * current weighing task's method. The lookup runs under the shared service lock, and the response
 * is built after the lock is released.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile
{
    internal class GetActiveProfileCommand : SyncCommand<GetActiveProfileRequest, GetActiveProfileResponse>
    {
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        public GetActiveProfileCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
        }

        public override GetActiveProfileResponse Execute(GetActiveProfileRequest request)
        {
            string toleranceProfileName;

            // Only reading the current task's profile name and translating it happen inside the
            // lock scope. A null anywhere in the CurrentTask, Method or ToleranceProfile chain
            // throws here.
            using (new LockScope(ServiceLock.Instance))
            {
                toleranceProfileName = LocalizationHelper.Translate(_weighingTaskApplicationFacade.CurrentTask.Method.ToleranceProfile.Name);
            }

            // The outcome is always Success. Failures show up only as exceptions from the read
            // above.
            GetActiveProfileResponse response = new GetActiveProfileResponse
            {
                ToleranceProfileName = toleranceProfileName,
                Outcome = Outcome.Success
            };

            return response;
        }
    }
}
