using System;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the audit trail service on the application database and the history settings.
    /// </summary>
    [CreatorDependency(typeof(DaVinciDatabase))]
    [CreatorRegistration(typeof(IAuditTrailService))]
    public class AuditTrailServiceCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AuditTrailServiceCreator));

        private readonly IocContainer _container;

        public AuditTrailServiceCreator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating audit trail service");

            var auditTrailService = new AuditTrailService(_container.GetInstance<DaVinciDatabase>(), HistorySettings.General);
            _container.RegisterStaticInstance<IAuditTrailService>(auditTrailService);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing audit trail service");
                _container.UnregisterEntries<IAuditTrailService>();
            }
        }
    }
}
