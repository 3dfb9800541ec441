using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Creates the RFID controllers of titration tasks, one per task, on the shared RFID reader service.
    /// </summary>
    public class TitrationRfidControllerFactory : ITitrationRfidControllerFactory
    {
        private readonly IWorker _worker;
        private readonly IRfidReaderService _rfidReaderService;
        private readonly IRfidTagEventSource _rfidTagEventSource;

        /// <summary>
        /// The controllers run their work on <paramref name="worker"/>.
        /// </summary>
        public TitrationRfidControllerFactory(IWorker worker, IRfidReaderService rfidReaderService, IRfidTagEventSource rfidTagEventSource)
        {
            _worker = worker.ThrowIfNull("worker");
            _rfidReaderService = rfidReaderService.ThrowIfNull("rfidReaderService");
            _rfidTagEventSource = rfidTagEventSource.ThrowIfNull("rfidTagEventSource");
        }

        public ITitrationRfidController CreateTitrationRfidController(RfidReaderType preferredRfidReaderType)
        {
            return new TitrationRfidController(_worker, _rfidReaderService, _rfidTagEventSource, preferredRfidReaderType);
        }
    }
}
