namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Arguments that are passed as parameters to the PowerStatusChanged event.
    /// </summary>
    public class PowerStatusChangedEventArgs : EventArgs
    {        
        /// <summary>
        /// These fields are set only in the constructor and no member writes them afterwards.
        /// </summary>
        private PowerState _flags;
        private PowerBroadcastType _message;
        private string _systemPowerState;

        /// <summary>
        /// The suppression keeps the parameter name "flags" from raising an analysis warning.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "flags", Justification = "Flags is the appropriate term for the parameter.")]
        public PowerStatusChangedEventArgs(PowerBroadcastType message, PowerState flags, string systemPowerState)
        {
            _message = message;
            _flags = flags;
            // The state string is stored as given and may be null.
            _systemPowerState = systemPowerState;
        }

        /// <summary>
        /// Gets a value that indicates the event type.
        /// </summary>
        public PowerBroadcastType Message
        {
            get { return _message; }
        }

        /// <summary>
        /// Gets the power status flags.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flags", Justification = "Flags is the appropriate term for the parameter.")]
        public PowerState Flags
        {
            get { return _flags; }
        }

        /// <summary>
        /// Gets the field what power status have changed.
        /// </summary>
        public string SystemPowerState
        {
            get { return _systemPowerState; }
        }
    }
}
