/*
 * Represents an InfoSystemMessage fixed to RfidReaderConnectionError, so the base constructor
 * gives it Warning severity, and by the base rules it interrupts. It also records which RFID
 * reader type the connection error concerns.
 */
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    public class RfidReaderInfoSystemMessage : InfoSystemMessage
    {
        #region Constructor

        public RfidReaderInfoSystemMessage(RfidReaderType rfidReaderType) :
            base(InfoSystemMessageType.RfidReaderConnectionError)
        {
            RfidReaderType = rfidReaderType;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the type of the rfid reader
        /// </summary>
        public RfidReaderType RfidReaderType { get; private set; }

        #endregion
    }
}
