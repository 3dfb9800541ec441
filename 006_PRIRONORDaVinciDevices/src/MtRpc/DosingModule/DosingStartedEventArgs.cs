using System;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule {
    /// <summary>
    /// Carries target weight information.
    /// </summary>
    public class DosingStartedEventArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="DosingStartedEventArgs" /> class.
        /// </summary>
        /// <param name="targetWeight">The target weight of the currently running dosing task/recipe.</param>
        public DosingStartedEventArgs(float targetWeight) {
            // Stored as passed, with no range or sign check; being a float, it differs in
            // precision from the decimal dose weight, so compare the two only after converting one
            // type.
            TargetWeight = targetWeight;
        }

        /// <summary>
        /// Gets the target weight of the currently running dosing task/recipe.
        /// </summary>
        public float TargetWeight { get; private set; }
    }
}
