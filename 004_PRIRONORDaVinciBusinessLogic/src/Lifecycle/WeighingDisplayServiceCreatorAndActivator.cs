/*
 * Builds the weighing display service around the container's weighing display device and registers
 * it as a static instance. Later it initializes the service with the command service and, if the
 * "DlcDevice" serial device is enabled, activates it. Create must run before Activate, because
 * Activate resolves the service that Create registered. Dispose removes and disposes the service
 * only if one is registered.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.DaVinci.Devices.WeighingDisplay;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    [CreatorRegistration(typeof(IWeighingDisplayService))]
    [CreatorDependency(typeof(IWeighingDisplay))]
    internal sealed class WeighingDisplayServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(WeighingDisplayServiceCreatorAndActivator));

        private readonly IocContainer _container;

        internal WeighingDisplayServiceCreatorAndActivator(IocContainer container)
        {
            this._container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Create WeighingDisplayService");
            // The display device is resolved here, so IWeighingDisplay has to be registered before
            // Create runs.
            var weighingDisplayService = new WeighingDisplayService(this._container.GetInstance<IWeighingDisplay>());
            this._container.RegisterStaticInstance<IWeighingDisplayService>(weighingDisplayService);
        }

        public void Activate(Base.Threading.AsyncCallback callback)
        {
            // Passes the parameterless private Activate, together with the callback, to the
            // base-class helper.
            this.ExecuteSyncActivate(this.Activate, callback);
        }

        public void Deactivate() { }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            IWeighingDisplayService weighingDisplayService;
            if (this._container.TryGetInstance(out weighingDisplayService))
            {
                // Unregistering before disposing keeps the container from handing out a service
                // that has already been disposed.
                this._container.UnregisterEntries<IWeighingDisplayService>();
                weighingDisplayService.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        #endregion

        #region private methods

        private void Activate()
        {
            Log.Debug("Initialize and Activate WeighingDisplayService");
            IWeighingDisplayService weighingDisplayService = this._container.GetInstance<IWeighingDisplayService>();
            ICommandService commandService = this._container.GetInstance<ICommandService>();
            // Initialization happens on every activation, even when the serial device turns out to
            // be disabled below.
            weighingDisplayService.Initialize(commandService);
            ISerialRpcDevice dlcDevice = this._container.GetInstance<ISerialRpcDevice>("DlcDevice");
            // With the device disabled, the service stays initialized but not activated, and the
            // calculator factory is never resolved or called.
            if (!dlcDevice.Disabled)
            {
                Factory<IWeighingInCalculator> weighingInCalculatorFactory = this._container.GetInstance<Factory<IWeighingInCalculator>>();
                weighingDisplayService.Activate(weighingInCalculatorFactory());
            }
        }
        #endregion
    }
}
