/*
 * Opens an audit-trail user scope whose user ID is "Service" while the service mode controller
 * reports IsLarsConnected, and null otherwise.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    using PRIRONOR.DaVinci.BusinessLogic.Service;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Base.Ioc;

    public class ServiceAuditTrailUserScope : AuditTrailUserScope
    {
        public ServiceAuditTrailUserScope()
            : base(GetAuditTrailUserId())
        {
        }

        private static string GetAuditTrailUserId()
        {
            const string ServiceId = "Service";
            // The check runs once, when the scope is constructed.
            if (ServiceLocator.Default.GetInstance<IServiceModeController>().IsLarsConnected)
            {
                return ServiceId;
            }

            return null;
        }
    }
}
