/*
 * Reads dosing head data with a given RFID reader type and hands the result to an asynchronous
 * callback; the alias fixes which imported RfidReaderType is meant.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using RfidReaderType = PRIRONOR.DaVinci.Devices.RfidDataAdapter.RfidReaderType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public interface ILabXDosingHeadReader
    {
        void ReadDosingHeadData(RfidReaderType readerType, AsyncCallback<DosingHeadData> onReadFinished);
    }
}
