/*
 * Event data carrying an optional expected load that is fixed at construction; null is allowed.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    using System;

    public class ExpectedLoadEventArgs : EventArgs
    {
        public ExpectedLoadEventArgs(decimal? expectedLoad)
        {
            ExpectedLoad = expectedLoad;
        }

        public decimal? ExpectedLoad { get; private set; }
    }
}
