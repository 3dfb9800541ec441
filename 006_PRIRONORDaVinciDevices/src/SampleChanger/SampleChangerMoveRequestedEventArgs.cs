/*
 * Event data holding the position a sample changer move was requested for, set once at
 * construction.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.SampleChanger
{
    public class SampleChangerMoveRequestedEventArgs : EventArgs
    {
        public SampleChangerMoveRequestedEventArgs(int position)
        {
            Position = position;
        }

        public int Position { get; private set; }
    }
}
