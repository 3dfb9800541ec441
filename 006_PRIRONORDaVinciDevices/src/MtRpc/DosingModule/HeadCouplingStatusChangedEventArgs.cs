using System;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule {
    /// <summary>
    /// Carries head coupling status information.
    /// </summary>
    public class HeadCouplingStatusChangedEventArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeadCouplingStatusChangedEventArgs" /> class.
        /// </summary>
        /// <param name="status">Current coupling status.</param>
        public HeadCouplingStatusChangedEventArgs(Generated.CouplingStatus status) {
            // Reports the coupling state after the change, not the earlier one; the private setter
            // keeps every handler seeing the same fixed value.
            Status = status;
        }

        /// <summary>
        /// Gets the current coupling status.
        /// </summary>
        public Generated.CouplingStatus Status { get; private set; }
    }
}
