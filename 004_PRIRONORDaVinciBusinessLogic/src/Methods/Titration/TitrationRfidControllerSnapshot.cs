using PRIRONOR.DaVinci.BusinessLogic.Rfid;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// The state of the titration RFID controller taken at one moment, so a workflow decides on values that do not change under it.
    /// </summary>
    public class TitrationRfidControllerSnapshot
    {
        public TitrationRfidControllerSnapshot(bool isTagConnected, RfidTagData dataCache, TitrationRfidControllerState state, TitrationRfidControllerStateTrigger stateTrigger)
        {
            IsTagConnected = isTagConnected;
            DataCache = dataCache;
            State = state;
            StateTrigger = stateTrigger;
        }

        public bool IsTagConnected { get; private set; }

        public RfidTagData DataCache { get; private set; }

        public TitrationRfidControllerState State { get; private set; }

        public TitrationRfidControllerStateTrigger StateTrigger { get; private set; }
    }
}
