using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Event arguments used to notify listeners that the dosing head data read/write state changed.
    /// </summary>
    public class DosingHeadDataReadWriteStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Unlike the tag-data args, the location here is never null.
        /// </summary>
        public DosingHeadDataReadWriteStateChangedEventArgs(DosingHeadDataReadWriteState state, DosingHeadLocation location)
        {
            State = state;
            Location = location;
        }

        public DosingHeadDataReadWriteState State { get; private set; }

        public DosingHeadLocation Location { get; private set; }
    }
}
