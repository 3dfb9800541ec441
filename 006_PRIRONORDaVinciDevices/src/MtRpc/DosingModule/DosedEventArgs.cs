using System;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule {
    /// <summary>
    /// Carries the weighted dose value.
    /// </summary>
    public class DosedEventArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="DosedEventArgs" /> class.
        /// </summary>
        /// <param name="doseWeight">The weighted dose value.</param>
        public DosedEventArgs(decimal doseWeight) {
            // The value is stored as given, with no range or sign check, and the private setter
            // keeps it fixed once the event is raised.
            DoseWeight = doseWeight;
        }

        /// <summary>
        /// Gets the weighted dose value.
        /// </summary>
        public decimal DoseWeight { get; private set; }
    }
}
