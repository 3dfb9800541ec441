/*
 * Ties the base purge service's configuration permission to the ConfigureSystem operation. The
 * purge process factory, pump service and liquid dosing head data service go unchanged to the base
 * constructor. Only the permission service is kept here.
 */
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public class DosingHeadPurgeService : DosingHeadPurgeServiceBase
    {
        private readonly IPermissionService _permissionService;

        public DosingHeadPurgeService(IPurgeProcessFactory purgeProcessFactory, IPumpService pumpService,
                                      ILiquidDosingHeadDataService liquidDosingHeadDataService,
                                      IPermissionService permissionService)
            : base(purgeProcessFactory, pumpService, liquidDosingHeadDataService)
        {
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
        }

        public override bool IsConfigurationAllowed
        {
            // Nothing is cached: the permission is asked on every read, so a change in permissions
            // shows at the next read.
            get { return _permissionService.IsPermitted(Operation.ConfigureSystem); }
        }
    }
}
