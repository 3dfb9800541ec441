/*
 * Creates the bridge and balance objects, registers them in the container, and later brings the
 * bridge up and down. Create picks a real Bridge when SystemSettings marks the DLC as configured
 * and a BridgeMock otherwise, and registers either one as IBridgeBase. It then registers a Balance
 * built on the bridge info, and registers this creator itself under the key "BridgeCreator".
 * Activate initializes whichever IBridgeBase was registered and Deactivate tears it down. Dispose
 * unregisters all three entries before disposing the bridge.
 */
using System;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Bridge;
using PRIRONOR.DaVinci.BusinessLogic.Balance;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates and registers the BridgeBase and Balance
    /// </summary>
    [CreatorDependency(typeof(IBridgeInfo))]
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(ITimerFactory))]
    [CreatorDependency(typeof(IWorker), Key = "GuiWorker")]
    [CreatorRegistration(typeof(IBridgeBase))]
    [CreatorRegistration(typeof(IBalance))]
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = "BridgeCreator")]
    public class BridgeCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        /// <summary>
        /// Counts total Initialize attempts, not extra attempts: with 2, a first SpectraException
        /// is logged and retried, and a second is rethrown.
        /// </summary>
        private const int BridgeInitializationRetries = 2;

        private static readonly ILog Log = LogManager.GetLogger(typeof(BridgeCreatorAndActivator));

        private readonly IocContainer _container;

        public BridgeCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating bridge");

            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            var guiWorker = _container.GetInstance<IWorker>("GuiWorker");
            var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            var bridgeInfo = _container.GetInstance<IBridgeInfo>();
            var timerFactory = _container.GetInstance<ITimerFactory>();
            var deviceStateService = _container.GetInstance<IDeviceStateService>();

            // The choice is made only here in Create, so the registered implementation stays fixed
            // for the life of this registration.
            if (SystemSettings.Devices.DlcConfigured)
            {
                var newBridge = new Bridge.Bridge(_container, dlcDevice, guiWorker, businessWorker, bridgeInfo, timerFactory, deviceStateService);

                // Register this managed object
                _container.RegisterStaticInstance<IBridgeBase>(newBridge);
            }
            else
            {
                var bridgeMock = new BridgeMock(_container, deviceStateService);
                _container.RegisterStaticInstance<IBridgeBase>(bridgeMock);
            }

            // Registered whether the real bridge or the mock was chosen.
            _container.RegisterStaticInstance<IBalance>(new Balance.Balance(bridgeInfo));
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "BridgeCreator");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Activate(AsyncCallback callback)
        {
            // Hands the private synchronous Activate and the callback to ExecuteSyncActivate from
            // CreatorAndActivatorBase.
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating bridge");

            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            // With a disabled DLC device no initialization is attempted, even though a bridge or
            // mock is registered.
            if (!dlcDevice.Disabled)
            {
                var bridge = _container.GetInstance<IBridgeBase>();

                // Trace: if i = 0 fails, 1 is not 2, so the loop continues; if i = 1 fails, 2
                // equals 2, so the exception is rethrown. Any success reaches the break and ends
                // the loop. Exceptions other than SpectraException are not caught and end
                // activation on the first attempt.
                for (var i = 0; i < BridgeInitializationRetries; i++)
                {
                    try
                    {
                        bridge.Initialize();
                    }
                    catch (SpectraException ex)
                    {
                        Log.Error("Bridge initialization failed.", ex);
                        if ((i + 1) == BridgeInitializationRetries)
                        {
                            Log.Error("Bridge initialization failed repeatedly -> error state.");
                            throw;
                        }
                        continue;
                    }

                    break;
                }
            }
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating bridge");

            var bridge = _container.GetInstance<IBridgeBase>();
            // Runs whatever the DLC device's Disabled flag, so Teardown is also called on a bridge
            // that Activate never initialized.
            bridge.Teardown();
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing bridge");

                // Removes the self-registration made at the end of Create.
                _container.UnregisterEntry<ICreatorAndActivator>("BridgeCreator");

                _container.UnregisterEntries<IBalance>();

                IBridgeBase bridge;
                // TryGetInstance lets Dispose run even if Create never registered a bridge. The
                // entry is removed from the container before Dispose is called on the bridge.
                if (_container.TryGetInstance(out bridge))
                {
                    _container.UnregisterEntries<IBridgeBase>();
                    bridge.Dispose();
                }
            }
        }
    }
}
