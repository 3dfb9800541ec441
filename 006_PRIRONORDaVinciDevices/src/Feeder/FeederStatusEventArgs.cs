using System;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;

namespace PRIRONOR.DaVinci.Devices.Feeder
{
    /// <summary>
    /// Data relative to the FeederStatus.
    /// </summary>
    public class FeederStatusEventArgs : EventArgs
    {
        /// <summary>
        /// The status.
        /// </summary>
        public FeederStatus Status { get; private set; }

        /// <summary>
        /// Creates a new <see cref="FeederStatusEventArgs" /> instance.
        /// </summary>
        /// <param name="status">The status</param>
        public FeederStatusEventArgs(FeederStatus status)
        {
            Status = status;
        }
    }
}
