using System;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Raised when the titration RFID controller changes its state; carries the snapshot taken right after the change.
    /// </summary>
    public class TitrationRfidControllerStateChangedEventArgs : EventArgs
    {
        public TitrationRfidControllerStateChangedEventArgs(TitrationRfidControllerSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public TitrationRfidControllerSnapshot Snapshot { get; private set; }

        public TitrationRfidControllerState State
        {
            get { return Snapshot.State; }
        }

        public TitrationRfidControllerStateTrigger StateTrigger
        {
            get { return Snapshot.StateTrigger; }
        }

        public RfidTagData DataCache
        {
            get { return Snapshot.DataCache; }
        }
    }
}
