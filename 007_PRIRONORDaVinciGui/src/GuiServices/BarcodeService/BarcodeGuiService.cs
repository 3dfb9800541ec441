using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Barcode;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BarcodeService
{
    /// <summary>
    /// Hands every received barcode to the GUI on the GUI worker. The subscribers of
    /// ProcessBarcode get it first; a barcode none of them processed goes to the handler for
    /// unprocessed barcodes or, without one, is reported to the user as not usable here.
    /// </summary>
    public class BarcodeGuiService : IBarcodeGuiService, IDisposable
    {
        private readonly IBarcodeScannerService _barcodeScannerService;
        private readonly IWorker _guiWorker;
        private readonly ILocalization _localization;
        private readonly Func<IMessageBoxGuiService> _getMessageBoxGuiService;
        private Action<ProcessBarcodeEventArgs> _unprocessedBarcodeHandler;
        private bool _disposed;

        public BarcodeGuiService(IBarcodeScannerService barcodeScannerService, IWorker guiWorker, ILocalization localization, Func<IMessageBoxGuiService> getMessageBoxGuiService)
        {
            _barcodeScannerService = barcodeScannerService;
            _guiWorker = guiWorker;
            _localization = localization;
            _getMessageBoxGuiService = getMessageBoxGuiService;
            _barcodeScannerService.BarcodeReceived += OnBarcodeReceived;
        }

        public event EventHandler<ProcessBarcodeEventArgs> ProcessBarcode;

        public void SetUnprocessedBarcodeHandler(Action<ProcessBarcodeEventArgs> handler)
        {
            _unprocessedBarcodeHandler = handler;
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _barcodeScannerService.BarcodeReceived -= OnBarcodeReceived;
            }
        }

        private void OnBarcodeReceived(object sender, BarcodeReceivedEventArgs e)
        {
            var barcode = e.Barcode;
            _guiWorker.DoTask(() => Process(barcode));
        }

        private void Process(string barcode)
        {
            if (_disposed)
            {
                return;
            }

            var args = new ProcessBarcodeEventArgs(barcode);
            var handler = ProcessBarcode;
            if (handler != null)
            {
                handler(this, args);
            }

            if (args.IsProcessed)
            {
                return;
            }

            var unprocessedBarcodeHandler = _unprocessedBarcodeHandler;
            if (unprocessedBarcodeHandler != null)
            {
                unprocessedBarcodeHandler(args);
                return;
            }

            _getMessageBoxGuiService().ShowExtraSmallMessageBox(
                _localization.Translate("{BarcodeNotProcessedTitle}"),
                MessageBoxIcon.Information,
                Workaction.Accept,
                new Workaction[0],
                _localization.Translate("{BarcodeNotProcessedMessage}"),
                workaction => { });
        }
    }
}
