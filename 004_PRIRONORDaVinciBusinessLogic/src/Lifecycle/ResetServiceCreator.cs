/*
 * Registers a ResetService whose reboot action is a delegate to this creator's RebootAction, and
 * on Dispose unregisters and disposes that service again.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.Reset;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.OperatingSystemInterface;
    using System;

    [CreatorRegistration(typeof(IResetService))]
    public class ResetServiceCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ResetServiceCreator));

        private readonly IocContainer _container;

        public ResetServiceCreator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating reset service");

            // RebootAction is passed as a method group rather than called, so the reboot runs only
            // when something invokes the delegate.
            _container.RegisterStaticInstance<IResetService>(new ResetService(RebootAction));
        }

        private void RebootAction()
        {
            // The power control service is looked up through the operating system locator at the
            // moment the delegate runs, not when the reset service is created.
            OperatingSystemServicesLocator.Current.GetInstance<IPowerControlService>().Reboot();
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
                Log.Debug("Disposing reset service");

                IResetService resetService;
                if (_container.TryGetInstance(out resetService))
                {
                    _container.UnregisterEntries<IResetService>();
                    resetService.Dispose();
                }
            }
        }
    }
}
