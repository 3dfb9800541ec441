/*
 * Event data carrying the outcome of a sample changer move, set once in the constructor.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.SampleChanger
{
    public class SampleChangerMoveEventArgs : EventArgs
    {
        public SampleChangerMoveEventArgs(SampleChangerMoveResult result)
        {
            Result = result;
        }

        public SampleChangerMoveResult Result { get; private set; }
    }
}
