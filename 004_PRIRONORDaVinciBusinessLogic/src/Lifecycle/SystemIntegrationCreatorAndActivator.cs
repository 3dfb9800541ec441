/*
 * Wires two objects into the container at creation: a Display built on the weighing service,
 * registered as IDisplay, and a RemoteMcpService built on the MCP device service, registered as
 * IRemoteMcpService. Activation and deactivation only write log entries, and neither object is
 * called after construction. Dispose removes both registrations without disposing the objects.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Each registration attribute is paired with the dependency its object is built from: IDisplay
    /// needs IDaVinciWeighingService, and IRemoteMcpService needs IMcpDeviceService.
    /// </summary>
    [CreatorRegistration(typeof (IDisplay))]
    [CreatorDependency(typeof (IDaVinciWeighingService))]

    [CreatorDependency(typeof (IMcpDeviceService))]
    [CreatorRegistration(typeof (IRemoteMcpService))]

    public class SystemIntegrationCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof (SystemIntegrationCreatorAndActivator));
        private readonly IocContainer _container;

        public SystemIntegrationCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        public void Create()
        {
            Log.Debug("Creating terminal display");

            var weighingService = _container.GetInstance<IDaVinciWeighingService>();
            // The display is not kept in a field, so later code reaches it only through the
            // container.
            var display = new Display(weighingService);
            _container.RegisterStaticInstance<IDisplay>(display);

            Log.Debug("Creating remote MCP service");

            var mcpDeviceService = _container.GetInstance<IMcpDeviceService>();
            var remoteMcpService = new RemoteMcpService(mcpDeviceService);
            _container.RegisterStaticInstance<IRemoteMcpService>(remoteMcpService);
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
                Log.Debug("Disposing display");
                _container.UnregisterEntries<IDisplay>();

                Log.Debug("Disposing remote MCP service");
                _container.UnregisterEntries<IRemoteMcpService>();
            }
        }

        public void Activate(AsyncCallback callback)
        {
            // The static Activate passed to the base helper reads no instance state and only logs.
            ExecuteSyncActivate(Activate, callback);
        }

        private static void Activate()
        {
            Log.Debug("Activating display");

            Log.Debug("Activating remote MCP service");
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating display");

            Log.Debug("Deactivating remote MCP service");
        }
        #endregion
    }
 }
