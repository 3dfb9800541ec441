/*
 * Receives raw barcodes, moves the work onto the business worker, strips trailing CR and LF
 * characters and raises BarcodeReceived with the result. It keeps the last ten raw barcodes, and
 * when a barcode is empty after stripping it logs those predecessors and the raw input, then logs
 * the next ten barcodes as successors, so the log shows context around an empty read. The buffer
 * and the successor counter are touched only on the business worker, since Transfer re-posts
 * itself when called from another thread.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Barcode
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Text;
    using DaVinci.Base.Collections;
    using DaVinci.Base.Helpers;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    public class BarcodeScannerService : IBarcodeScannerService, IBarcodeMessenger
    {
        /// <summary>
        /// Sets both the number of predecessors kept in the buffer and the number of successors
        /// logged after an empty barcode.
        /// </summary>
        private const int LogCount = 10;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BarcodeScannerService));

        private readonly ILog _log;
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Holds raw, unstripped barcodes, oldest first, including empty ones and null.
        /// </summary>
        private readonly List<string> _receivedBarcodesBuffer;

        /// <summary>
        /// Counts how many successor barcodes are still to be logged; zero means no empty barcode
        /// is pending.
        /// </summary>
        private int _logCounterAfterEmptyReceived;

        public event EventHandler<BarcodeReceivedEventArgs> BarcodeReceived;

        public BarcodeScannerService(IWorker businessWorker)
            : this(Logger, businessWorker)
        {
        }

        internal BarcodeScannerService(ILog log, IWorker businessWorker)
        {
            _log = ParameterHelper.ThrowIfNull(log, "log");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");

            _receivedBarcodesBuffer = new List<string>(LogCount);
        }

        public void Transfer(string barcode)
        {
            // This method must be called on businessWorker!
            if (!_businessWorker.CheckAccess())
            {
                // Calls from other threads are queued on the business worker and return at once,
                // so the event is raised later on that worker.
                _businessWorker.DoTask(() => Transfer(barcode));
                return;
            }

            var strippedBarcode = RemoveCrLfSuffix(barcode);
            if (string.IsNullOrEmpty(strippedBarcode))
            {
                // Resets the counter to ten even if successors of an earlier empty barcode are
                // still being logged.
                _logCounterAfterEmptyReceived = LogCount;
                _receivedBarcodesBuffer.DoForEach(
                    (predecessorBarcode, i) =>
                        {
                            // Numbers from the newest backwards: with ten buffered, index 9 is
                            // logged as 1 and index 0 as 10.
                            var predecessorCounter = _receivedBarcodesBuffer.Count - i;
                            _log.Warn(
                                "Transfer() {0,2}. predecessor barcode {1}".FormatInvariant(
                                    predecessorCounter,
                                    ConvertToLogString(predecessorBarcode)));
                        });
                _log.Warn(
                    "Transfer() Empty barcode (Source={0}) after stripped received.".FormatInvariant(
                        ConvertToLogString(barcode)));
            }
            else if (_logCounterAfterEmptyReceived > 0)
            {
                _logCounterAfterEmptyReceived--;
                // The first successor turns the counter from 10 to 9 and is logged as 1; the tenth
                // brings it to 0 and logging stops.
                var counter = LogCount - _logCounterAfterEmptyReceived;
                _log.Warn("Transfer() {0,2}. successor barcode {1}".FormatInvariant(counter, ConvertToLogString(barcode)));
            }

            // Empty barcodes are buffered too and still raised, so subscribers receive an empty
            // string, or null when null was passed in.
            BufferReceivedBarcode(barcode);
            RaiseBarcodeReceived(strippedBarcode);
        }

        /// <summary>
        /// Scans backwards and removes only trailing CR and LF characters: "AB\r\n" gives "AB",
        /// "\r\n" gives an empty string, and "A\rB" stays as it is.
        /// </summary>
        private static string RemoveCrLfSuffix(string barcode)
        {
            if (string.IsNullOrEmpty(barcode))
            {
                return barcode;
            }

            var index = barcode.Length - 1;
            for (; index >= 0 && (barcode[index] == '\r' || barcode[index] == '\n');)
            {
                index--;
            }

            if (index < 0)
            {
                return string.Empty;
            }

            return barcode.Substring(0, index + 1);
        }

        private void BufferReceivedBarcode(string barcode)
        {
            // Drops the oldest entry once ten are held, so the buffer never grows past LogCount.
            if (_receivedBarcodesBuffer.Count >= LogCount)
            {
                _receivedBarcodesBuffer.RemoveAt(0);
            }

            _receivedBarcodesBuffer.Add(barcode);
        }

        private static string ConvertToPrintableString(char ch)
        {
            // Control characters and characters from 127 upward are written as hex, for example a
            // carriage return as "[0x0D]", so hidden characters show up in the log.
            if (ch < ' ' || ch >= 127)
            {
                return "[0x{0:X2}]".FormatInvariant((int)ch);
            }

            return ch.ToString(CultureInfo.InvariantCulture);
        }

        private static string ConvertToLogString(string barcode)
        {
            if (barcode == null)
            {
                return "<null>";
            }

            var logBuilder = new StringBuilder();
            logBuilder.Append('\'');
            barcode.DoForEach(x => logBuilder.Append(ConvertToPrintableString(x)));
            logBuilder.Append('\'');
            return logBuilder.ToString();
        }

        private void RaiseBarcodeReceived(string barcode)
        {
            EventHandler<BarcodeReceivedEventArgs> eventHandler = BarcodeReceived;
            if (eventHandler != null)
            {
                var args = new BarcodeReceivedEventArgs(barcode);
                eventHandler(this, args);
            }
        }
    }
}
