namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter {
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Instantiates RFID reader adapters to be used by the balance and dosing services.
    /// </summary>
    public interface IRfidReaderFactory {
        /// <summary>
        /// Returns an RFID reader device wrapper that does retry <see cref="IRfidReaderDevice"/> commands automatically.
        /// </summary>
        /// <param name="readerDevice">The RFID reader device to wrap.</param>
        /// <returns>A right auto retrying RFID reader device.</returns>
        IRfidReaderDevice CreateRetryingReaderDevice(IRfidReaderDevice readerDevice);

        /// <summary>
        /// Creates an RFID adapter <see cref="IRfidTagReader"/>.
        /// </summary>
        /// <param name="readerDevice">The RFID service proxy that shall be used to communicate with the RFID device.</param>
        /// <param name="readerType">The RFID device type to distinguish external, internal and dosing device.</param>
        /// <param name="businessWorker">A worker, typically worker of the device service, that ensures the factory's tasks are run in the right context.</param>
        /// <returns>A fresh RFID reader adapter.</returns>
        IRfidTagReader CreateTagReader(IRfidReaderDevice readerDevice, RfidReaderType readerType, IWorker businessWorker);
    }
}
