/*
 * Builds one DaVinciApplication from services already held in the IoC container, registers it
 * there, and then activates, deactivates and unregisters it. The container is the only state the
 * methods share: Activate and Deactivate fetch the application from it rather than keeping a
 * reference, so Create must have run first and Dispose must not yet have run. Activation goes
 * through the base class's ExecuteSyncActivate together with the caller's callback. Deactivation
 * calls the application directly on the calling thread.
 */
using System;

using log4net;

using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Davinci application creator and activator class.
    /// </summary>
    [CreatorDependency(typeof(IAuthenticationProvider))]
    [CreatorDependency(typeof(IPermissionService))]
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorDependency(typeof(ILoadcell))]
    [CreatorDependency(typeof(ILoadcellSettings))]
    [CreatorDependency(typeof(ISystemMessageService))]
    [CreatorDependency(typeof(IResetService))]
    [CreatorDependency(typeof(ISyncWorker), Key = "GuiWorker")]
    [CreatorDependency(typeof(IAuditTrailService))]
    [CreatorRegistration(typeof(IDaVinciApplication))]
    public class DaVinciApplicationCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        #region Fields

        /// <summary>
        /// Logger of actual type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DaVinciApplicationCreatorAndActivator));

        /// <summary>
        /// Container.
        /// </summary>
        private readonly IocContainer _container;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DaVinciApplicationCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">Ioc container.</param>
        public DaVinciApplicationCreatorAndActivator(IocContainer container)
        {
            // The checked container is the only field the other methods use, so each of them
            // relies on it being set here.
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public void Create()
        {
            Log.Debug("Creating DaVinci application");

            // The serial RPC device and the sync worker are fetched by the keys "DlcDevice" and
            // "GuiWorker", the same keys the CreatorDependency attributes declare. The arguments
            // are positional, so their order must follow the DaVinciApplication constructor.
            var application = new DaVinciApplication(_container.GetInstance<IAuthenticationProvider>(),
                                                     _container.GetInstance<IResetService>(),
                                                     _container.GetInstance<ISerialRpcDevice>("DlcDevice"),
                                                     _container.GetInstance<ILoadcell>(),
                                                     _container.GetInstance<ILoadcellSettings>(),
                                                     _container.GetInstance<IPermissionService>(),
                                                     _container.GetInstance<ISystemMessageService>(),
                                                     _container.GetInstance<IAuditTrailService>(),
                                                     _container.GetInstance<ISyncWorker>("GuiWorker"));
            // From here on the container hands out this same object for IDaVinciApplication, which
            // is what Activate and Deactivate look up.
            _container.RegisterStaticInstance<IDaVinciApplication>(application);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            // The class declares no finalizer, so this only keeps the usual dispose pattern.
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public void Activate(AsyncCallback callback)
        {
            // Passes the private parameterless Activate overload as the work to run, together with
            // the caller's callback.
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        private void Activate()
        {
            Log.Debug("Activating DaVinci application");

            // The lookup needs the registration made in Create. It fails to find the application
            // once Dispose has unregistered it.
            _container.GetInstance<IDaVinciApplication>().Activate();
        }

        /// <inheritdoc />
        public void Deactivate()
        {
            Log.Debug("Deactivating DaVinci application");

            // Unlike Activate, this takes no callback and returns only after the application has
            // been deactivated.
            _container.GetInstance<IDaVinciApplication>().Deactivate();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing DaVinci application");

                // The only call here passes true, so disposing always removes the
                // IDaVinciApplication registration made in Create.
                _container.UnregisterEntries<IDaVinciApplication>();
            }
        }

        #endregion
    }
}
