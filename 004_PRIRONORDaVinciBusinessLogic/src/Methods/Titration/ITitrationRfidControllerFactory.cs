/*
 * Creates a titration RFID controller, given the RFID reader type the caller would prefer.
 */
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    public interface ITitrationRfidControllerFactory
    {
        ITitrationRfidController CreateTitrationRfidController(RfidReaderType preferredRfidReaderType);
    }
}
