/*
 * Carries a storage usage state and a percentage to event handlers. Both are set only in the
 * constructor, and the class does not check the range of the percentage.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    public class StorageUsageEventArgs : EventArgs
    {
        public StorageUsageEventArgs(StorageUsageState state, short percentUsed)
        {
            State = state;
            PercentUsed = percentUsed;
        }

        public StorageUsageState State
        {
            get;
            private set;
        }

        public short PercentUsed
        {
            get;
            private set;
        }
    }
}
