/*
 * Builds a BridgeInfo from the DLC serial RPC device, resolved by key, and registers it as
 * IBridgeInfo. Dispose removes that registration again.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Bridge;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the Bridge-Info and registers it
    /// </summary>
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorRegistration(typeof(IBridgeInfo))]
    public class BridgeInfoCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BridgeInfoCreator));

        private readonly IocContainer _container;

        public BridgeInfoCreator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating bridge info");

            // Resolved by the key "DlcDevice", matching the CreatorDependency attribute on the
            // class.
            var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");

            var newBridgeInfo = new BridgeInfo(dlcDevice);

            // Register this managed object
            _container.RegisterStaticInstance<IBridgeInfo>(newBridgeInfo);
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
                Log.Debug("Disposing bridge info");

                // Only unregisters: the BridgeInfo object itself is not disposed here. The call is
                // made whether or not Create ran.
                _container.UnregisterEntries<IBridgeInfo>();
            }
        }
    }
}
