using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    public class PumpInfoSystemMessage : InfoSystemMessage
    {
        #region Constructor

        /// <summary>
        /// Severity and interruptiveness come from the type passed in. The pump id and name are
        /// only carried along with the message.
        /// </summary>
        public PumpInfoSystemMessage(InfoSystemMessageType infoSystemMessageType, Guid pumpId, string peripheralName) : 
            base(infoSystemMessageType)
        {
            PumpId = pumpId;
            // The name is stored as given, and null is not rejected.
            PeripheralName = peripheralName;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Gets the id of the pump
        /// </summary>
        public Guid PumpId { get; private set; }

        /// <summary>
        /// Gets the name of the pump
        /// </summary>
        public string PeripheralName { get; private set; }

        #endregion
    }
}
