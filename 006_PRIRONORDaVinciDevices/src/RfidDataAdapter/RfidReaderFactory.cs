/*
 * Each call creates a new object: either a RetryingRfidReaderDevice wrapped around a given reader
 * device, or an RfidTagReader bound to a device, a reader type and a business worker.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter
{
    /// <summary>
    /// RFID Reader factory.
    /// </summary>
    public class RfidReaderFactory : IRfidReaderFactory
    {
        /// <inheritdoc />
        public IRfidReaderDevice CreateRetryingReaderDevice(IRfidReaderDevice readerDevice)
        {
            // The factory keeps no state and caches nothing.
            return new RetryingRfidReaderDevice(readerDevice);
        }

        /// <inheritdoc />
        public IRfidTagReader CreateTagReader(IRfidReaderDevice readerDevice, RfidReaderType readerType, IWorker businessWorker)
        {
            // The result of CreateRetryingReaderDevice can be passed in as the device here, since
            // it is also an IRfidReaderDevice.
            return new RfidTagReader(readerDevice, readerType, businessWorker);
        }
    }
}
