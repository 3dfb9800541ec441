using System;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Barcode;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the barcode scanner service; it is registered as the service and as the messenger
    /// that hands scanned barcodes to the user interface.
    /// </summary>
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(IBarcodeScannerService))]
    [CreatorRegistration(typeof(IBarcodeMessenger))]
    public class BarcodeScannerServiceCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BarcodeScannerServiceCreator));

        private readonly IocContainer _container;

        public BarcodeScannerServiceCreator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating barcode scanner service");

            var barcodeScannerService = new BarcodeScannerService(_container.GetInstance<IWorker>("BusinessWorker"));
            _container.RegisterStaticInstance<IBarcodeScannerService>(barcodeScannerService);
            _container.RegisterStaticInstance<IBarcodeMessenger>(barcodeScannerService);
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
                Log.Debug("Disposing barcode scanner service");
                _container.UnregisterEntries<IBarcodeMessenger>();
                _container.UnregisterEntries<IBarcodeScannerService>();
            }
        }
    }
}
